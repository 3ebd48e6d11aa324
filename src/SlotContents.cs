/*
 * One content on a JackPotLine that the player can drag onto another. While the mouse is held, a
 * ghost sprite follows the pointer and any hovered object tagged Bullet is tinted; releasing over
 * a Bullet starts a swap. The swap tweens both objects toward each other's position and rotation,
 * then rewinds the tweens and exchanges only their content data, so each object ends where it
 * began but shows the other's content. Both lines save their card data after the swap, and the
 * fixer's Lock and UnLock bracket it.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class SlotContents : MonoBehaviour
{
    [SerializeField]
    private FrameJackPot myFrame;

    [SerializeField]
    private FrameSlotMachineFixer myFixerFrame;

    [SerializeField]
    private JackPotLine myLine;

    public int number;

    public string name;

    public Transform myTr;

    public bool isSwapping;

    private void Start()
    {
        // myTr is public and JackPotLine reads it for positioning; Start fills it with this
        // object's transform.
        this.myTr = transform;
    }

    /// <summary>
    /// i indexes ContentDB directly, so a content number must be a valid index there. The Animator
    /// controller is replaced only when an Animator is present.
    /// </summary>
    public void SetContentData(int i)
    {
        this.number = i;
        this.name = this.myFrame.ContentDB[i].name;
        GetComponent<SpriteRenderer>().sprite = this.myFrame.ContentDB[i].Visual;
        if (GetComponent<Animator>())
        {
            GetComponent<Animator>().runtimeAnimatorController = this.myFrame.ContentDB[i].myController;
        }
    }

    /// <summary>
    /// oldNumber is kept because SetContentData overwrites number. Both lines save afterwards,
    /// since the two contents may belong to different lines.
    /// </summary>
    public void Swap(SlotContents toS)
    {
        int oldNumber = this.number;
        this.SetContentData(toS.number);
        toS.SetContentData(oldNumber);
        toS.myLine.SaveCardData();
        this.myLine.SaveCardData();
    }

    private void OnMouseDown()
    {
        StartCoroutine(this.dragging());
    }

    private IEnumerator dragging()
    {
        // The own collider is disabled during the drag so the pointer raycast hits what lies
        // beneath instead of this object.
        GetComponent<BoxCollider2D>().enabled = false;
        this.myFixerFrame.illusion.gameObject.SetActive(true);
        this.myFixerFrame.illusion.sprite = GetComponent<SpriteRenderer>().sprite;
        Collider2D tmpC = null;
        for (;;)
        {
            Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pointer.z = transform.position.z;
            // A raycast with zero direction returns the collider at the pointer's point.
            RaycastHit2D hit = Physics2D.Raycast(pointer, Vector2.zero);
            if (hit.collider == null)
            {
                if (tmpC != null && tmpC.tag.Equals("Bullet"))
                {
                    tmpC.GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 255f);
                    tmpC = null;
                }
            }
            else if (tmpC != hit.collider)
            {
                if (tmpC && tmpC.tag.Equals("Bullet"))
                {
                    tmpC.GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 255f);
                    tmpC = null;
                }
                tmpC = hit.collider;
                if (tmpC.tag.Equals("Bullet"))
                {
                    tmpC.GetComponent<SpriteRenderer>().color = this.myFixerFrame.ChageColor;
                }
            }
            // On release, the ghost hides and the collider comes back. A swap starts only if the
            // release point is over a Bullet, and any hover tint is cleared.
            if (Input.GetMouseButtonUp(0))
            {
                this.myFixerFrame.illusion.gameObject.SetActive(false);
                GetComponent<BoxCollider2D>().enabled = true;
                if (hit.collider != null && hit.collider.tag == "Bullet")
                {
                    // The Bullet's object must carry a SlotContents, because swapping dereferences
                    // it.
                    StartCoroutine(this.swapping(hit.collider.GetComponent<SlotContents>()));
                }
                if (tmpC && tmpC.tag.Equals("Bullet"))
                {
                    tmpC.GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 255f);
                    tmpC = null;
                }
                yield break;
            }
            this.myFixerFrame.illusion.transform.position = pointer;
            yield return null;
        }
    }

    private IEnumerator swapping(SlotContents toS)
    {
        this.myFixerFrame.Lock();
        // Both colliders are off so neither content can start another drag mid-swap.
        GetComponent<BoxCollider2D>().enabled = false;
        toS.GetComponent<BoxCollider2D>().enabled = false;
        this.isSwapping = true;
        toS.isSwapping = true;
        float moveSpeed = 0.7f;
        Tween aTween = transform.DOMove(toS.transform.position, moveSpeed, false).SetAutoKill(false);
        Tween bTween = toS.transform.DOMove(transform.position, moveSpeed, false).SetAutoKill(false);
        Tween arTween = transform.DORotate(toS.transform.eulerAngles, moveSpeed, RotateMode.Fast).SetAutoKill(false);
        Tween brTween = toS.transform.DORotate(transform.eulerAngles, moveSpeed, RotateMode.Fast).SetAutoKill(false);
        // All four tweens share the 0.7 s duration, so waiting on aTween alone covers them all.
        yield return aTween.WaitForCompletion();
        // The tweens were kept alive with SetAutoKill(false) so they can be rewound here, then
        // killed.
        aTween.Rewind(true);
        bTween.Rewind(true);
        arTween.Rewind(true);
        brTween.Rewind(true);
        aTween.Kill();
        bTween.Kill();
        arTween.Kill();
        brTween.Kill();
        // Rewinding restored the original transforms, so only the content data moves: each object
        // stays in place and shows the other's sprite and number.
        this.Swap(toS);
        GetComponent<BoxCollider2D>().enabled = true;
        toS.GetComponent<BoxCollider2D>().enabled = true;
        this.isSwapping = false;
        toS.isSwapping = false;
        // UnLock re-enables the fixer's door only when no other swap is still counted.
        this.myFixerFrame.UnLock();
        yield break;
    }
}
