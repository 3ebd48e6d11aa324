/*
 * Switches the player into a snow look by moving the player's renderer and animator roles onto
 * this object, and it spawns pooled footprints. SnowModeOn parents this object to the player and
 * points PlayerAction's myRen and myAni at its own components. The swap carries over the current
 * sprite and whether the animator was playing, and SnowModeOff reverses it. GenFootStep places a
 * footprint sprite just above this object, and SnowFootstep returns it through sleepPool.
 */
using System.Collections.Generic;
using UnityEngine;

public class SnowFootStepGenerator : MonoBehaviour
{
    public Sprite[] stepSprites;

    //보관 저장
    public PlayerAction OriginAction;
    private bool isSnowMode;
    public Vector3 GenPosition = new Vector3(0, 0.08f);

    [SerializeField]
    private GameObject sakuraPrefab;
    public bool isMakeFootStep = true;

    public void SnowModeOn()
    {
        // OriginAction is stored here so SnowModeOff can restore the same PlayerAction, which
        // means Off relies on On having run.
        OriginAction = GameManager.GetInstance.Player.GetComponent<PlayerAction>();
        isSnowMode = true;
        this.transform.parent = GameManager.GetInstance.Player.transform;
        this.transform.localPosition = new Vector3(0, 0, 0);
        this.GetComponent<SpriteRenderer>().enabled = true;
        OriginAction.myRen.enabled = false;

        // Both branches disable the old animator, and the new one takes over its enabled state. A
        // playing animation keeps playing, and an idle one stays off.
        if (OriginAction.myAni.enabled)
        {
            OriginAction.myAni.enabled = false;
            OriginAction.myAni = this.GetComponent<Animator>();
            OriginAction.myAni.enabled = true;
        }
        else
        {
            OriginAction.myAni.enabled = false;
            OriginAction.myAni = this.GetComponent<Animator>();
            OriginAction.myAni.enabled = false;
        }

        // The sprite is copied before myRen is replaced, so the snow renderer shows the same frame
        // at once.
        this.GetComponent<SpriteRenderer>().sprite = OriginAction.myRen.sprite;
        OriginAction.myRen = this.GetComponent<SpriteRenderer>();
    }

    public void SnowModeOff()
    {
        isSnowMode = false;
        this.transform.parent = null;
        this.GetComponent<SpriteRenderer>().enabled = false;

        // This mirrors SnowModeOn, handing the enabled state back to the player's own Animator.
        if (OriginAction.myAni.enabled)
        {
            OriginAction.myAni.enabled = false;
            OriginAction.myAni = OriginAction.GetComponent<Animator>();
            OriginAction.myAni.enabled = true;
        }
        else
        {
            OriginAction.myAni.enabled = false;
            OriginAction.myAni = OriginAction.GetComponent<Animator>();
            OriginAction.myAni.enabled = false;
        }

        OriginAction.myRen = OriginAction.GetComponent<SpriteRenderer>();
        // The player's renderer takes back the last sprite the snow renderer showed.
        OriginAction.myRen.sprite = this.GetComponent<SpriteRenderer>().sprite;
        OriginAction.myRen.enabled = true;
    }


    public void SnowModeChange()
    {
        if (isSnowMode)
        {
            SnowModeOff();
        }
        else
        {
            SnowModeOn();
        }
    }

    public void GenFootStep(int n)
    {
        if (isMakeFootStep)
        {
            GameObject footStep = GetAcitvePool();
            // Setting GenPosition in this object's local space puts the step about 0.08 units
            // above the player's pivot at unit scale. Unparenting then leaves the footprint fixed
            // in the world.
            footStep.transform.parent = this.transform;
            footStep.transform.localPosition = GenPosition;
            footStep.transform.parent = null;
            // n must be a valid index into stepSprites.
            footStep.GetComponent<SpriteRenderer>().sprite = stepSprites[n];
            footStep.SetActive(true);
        }
    }

    List<GameObject> sleepPoolList = new List<GameObject>();

    public GameObject GetAcitvePool()
    {
        //이용할 수 있는 오브젝트가 없음
        if (sleepPoolList.Count == 0)
        {
            //오브젝트를 생성함
            var tmp = GameObject.Instantiate(sakuraPrefab);
            return tmp;
        }
        else //이용할 수 있는게 잇음
        {
            var actPrf = sleepPoolList[0];
            sleepPoolList.RemoveAt(0);
            return actPrf;
        }
    }

    //풀에 넣아 잠자게 하는 코드
    public void sleepPool(GameObject poolObj)
    {
        poolObj.SetActive(false);
        sleepPoolList.Add(poolObj);
    }
}
