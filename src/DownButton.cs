/*
 * Sprite button driven by mouse events on its 2D collider: pressing hides the sprite, and
 * releasing or dragging off the button shows it again and runs NextLevel, which plays an optional
 * sound through one of SoundManager's two FSMs and then invokes onDown.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class DownButton : MonoBehaviour {
    
    public bool isHaveSound;
    public bool isSpecficSound;
    public bool isLockBuyConversation;

    public string SoundName;

    private bool isMouseOn;

    private string ButtonName;

    [System.Serializable]
    public class OnUPHandler : UnityEvent {}

    [SerializeField]
    public OnUPHandler onDown;

    void Start()
    {
        ButtonName = this.gameObject.name;
    }

    void OnMouseDown()
    {

        isMouseOn = true;
        GetComponent<SpriteRenderer>().enabled = false;
    }


    void OnMouseDrag()
    {
        // Up clears isMouseOn, so once the pointer has left the button, neither later drag frames
        // nor the final release fire the action again.
        if (isMouseOn)
        {
            Vector3 MousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A zero-direction ray only reports the collider under the point; a hit counts as this
            // button when the collider's name equals the object name read in Start.
            RaycastHit2D hit = Physics2D.Raycast(MousePosition, Vector2.zero);
            if (hit.collider == null)
            {

                Up();
                return;

            }
            else if (hit.collider.name != ButtonName)
            {
                Up();
                return;
            }
        }

    }

    void OnMouseUp()
    {
        if (isMouseOn)
        {
            Up();
        }

    }

    private void Up()
    {
        

        isMouseOn = false;
        GetComponent<SpriteRenderer>().enabled = true;
        

        // With isLockBuyConversation set, the action is dropped while the dialogue manager reports
        // Convering, but the sprite is restored either way.
        if (isLockBuyConversation)
        {
            if (!MyDialogueManger.GetInstance.Convering)
            {
                NextLevel();
            }
        }
        else
        {
            NextLevel();
        }
        


    }
    private void NextLevel()
    {
        if (isHaveSound)
        {
            // 구분할 필요가있다.
            if (isSpecficSound)
            {
                SoundManager.GetInstance.RegionSoundFSM.SendEvent(SoundName);


            }
            else
            {
                SoundManager.GetInstance.PublicSoundFSM.SendEvent(SoundName);


            }
        }

        onDown.Invoke();
    }
}
