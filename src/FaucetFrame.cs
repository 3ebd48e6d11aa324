/*
 * Lets the player drag an inventory item under a running tap to fill it. A click while the
 * selected item is 키몰드 shows KeyMold and starts a coroutine that makes it follow the pointer
 * inside a clamped box. While the tap is on and the mold is in the stream window, a mask and a
 * bottom animation grow with the mold's height, and the mold is marked wet. Releasing the pointer
 * ends the drag through Wait, and a wet mold is traded for 물이 찬 키몰드 and a save flag is set.
 */
using UnityEngine;
using System.Collections;

public class FaucetFrame : SLobject {
    public GameObject KeyMold;
    public GameObject Mask;
    public GameObject WaterAni;
    public GameObject WaterBottomAni;

    public bool moldOn = false; // 이 수도가 열렸을때 열쇠가 클릭된 상황. 코루틴은 이 때만 동작
    public bool WaterOn = false; // 수도가 켜져있는가
    public bool OnTheWater = false; // 무게주어진 물이 위에 있어서 스프라이트 우선순위가 바뀜
    public bool isMoldWet = false;
    public Vector2 NXX;
    public Vector2 NXY;
    public Sprite WaterSpriteU;
    public Sprite WaterSpriteD;
    public Sprite UpButton;
    public Sprite DownButton;
    public SpriteRenderer WaterUSR;
    public SpriteRenderer Button;

    private void OnEnable()
    {
        Wait();
        if (WaterOn)
        {
            SoundManager.GetInstance.RegionSoundFSM.SendEvent("WaterOn");
        }
    }

    /// <summary>
    /// Sends WaterOff whether or not the tap is running, so the region sound stops whenever the
    /// frame is hidden.
    /// </summary>
    void OnDisable() {
        SoundManager.GetInstance.RegionSoundFSM.SendEvent("WaterOff");
    }

    /// <summary>
    /// Also runs at the end of every drag. It re-enables the collider so the next click can
    /// register, hides the mold and clears any fill.
    /// </summary>
    private void Wait() // 평시의 상황
    {
        moldOn = false;
        GetComponent<BoxCollider2D>().enabled = true;
        KeyMold.SetActive(false);
        OnTheWaterOff();
    }

    /// <summary>
    /// The collider stays off for the whole drag so another click cannot start a second KeyMoldDrag
    /// coroutine. Wait turns it back on.
    /// </summary>
    private void KeyMoldClick() // 열쇠 클릭
    {
        moldOn = true;
        GetComponent<BoxCollider2D>().enabled = false;
        KeyMold.SetActive(true);
        StartCoroutine(KeyMoldDrag());
    }

    private void OnMouseDown()
    {
        // Only the item named 키몰드 starts a drag. Other items, or no selected item, are ignored.
        if (ObjectManager.GetInstance.TargetItem != null && ObjectManager.GetInstance.TargetItem.name == "키몰드")
        {
            KeyMoldClick();
        }
    }

    /// <summary>
    /// Raises the mold's sorting order from 12 to 14. Nothing in this class clears isMoldWet, so
    /// LetMoldWet runs only on the first dip.
    /// </summary>
    void OnTheWaterOn()
    {
        OnTheWater = true;
        KeyMold.GetComponent<SpriteRenderer>().sortingOrder = 14;
        if (!isMoldWet)
        {
            LetMoldWet();
        }
    }

    /// <summary>
    /// Resets the mask's y-scale to 0 and the bottom animation to local y -74, which is the lower
    /// edge of the stream window in KeyMoldDrag.
    /// </summary>
    void OnTheWaterOff()
    {
        KeyMold.GetComponent<SpriteRenderer>().sortingOrder = 12;
        Mask.transform.localScale = new Vector3(Mask.transform.localScale.x, 0, Mask.transform.localScale.z);
        WaterBottomAni.transform.localPosition = new Vector2(WaterBottomAni.transform.localPosition.x, -74);
        OnTheWater = false;
    }

    void LetMoldWet()
    {
        isMoldWet = true;
        KeyMold.GetComponent<SpriteRenderer>().sprite = WaterSpriteD;
        WaterUSR.sprite = WaterSpriteU;
    }

    public void ButtonChange()
    {
        if (WaterOn)
        {
            ButtonUp();
        }
        else
        {
            ButtonDown();
        }
    }

    public void ButtonDown()
    {
        WaterOn = true;
        SoundManager.GetInstance.RegionSoundFSM.SendEvent("WaterOn");
        Button.sprite = DownButton;
        WaterAni.SetActive(true);
        WaterBottomAni.SetActive(true);
    }
    /// <summary>
    /// Turning the tap off also clears the fill on a mold that is still in the stream.
    /// </summary>
    public void ButtonUp()
    {
        WaterOn = false;
        SoundManager.GetInstance.RegionSoundFSM.SendEvent("WaterOff");
        Button.sprite = UpButton;
        WaterAni.SetActive(false);
        WaterBottomAni.SetActive(false);
        OnTheWaterOff();
    }

    /// <summary>
    /// Runs once per frame until the pointer is released. NXX holds the min and max local x, and
    /// NXY the min and max local y, that the mold is clamped to.
    /// </summary>
    IEnumerator KeyMoldDrag() {
        while (true)
        {
            if (Input.GetMouseButtonUp(0))
            {
                Wait();
                if (isMoldWet)
                {
                    ObjectManager.GetInstance.RemoveItemByString("키몰드");
                    this.SaveToCurrent(true, "FirstRoom.GetWaterKeyMold");
                    ObjectManager.GetInstance.GetItemS("물이 찬 키몰드");
                }
                yield break;
            }
            else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                Wait();
                if (isMoldWet)
                {
                    ObjectManager.GetInstance.RemoveItemByString("키몰드");
                    this.SaveToCurrent(true, "FirstRoom.GetWaterKeyMold");
                    ObjectManager.GetInstance.GetItemS("물이 찬 키몰드");
                }
                yield break;
            }
            // Input.mousePosition has z 0, so the converted point lies at the camera's depth.
            // Adding 10 on z moves the mold 10 units off it.
            KeyMold.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0, 0, 10);
            if (KeyMold.transform.localPosition.x < NXX.x)
            {
                KeyMold.transform.localPosition = new Vector2(NXX.x, KeyMold.transform.localPosition.y);
            }
            else
            {
                if (KeyMold.transform.localPosition.x > NXX.y)
                {
                    KeyMold.transform.localPosition = new Vector2(NXX.y, KeyMold.transform.localPosition.y);
                }
            }
            if (KeyMold.transform.localPosition.y < NXY.x)
            {
                KeyMold.transform.localPosition = new Vector2(KeyMold.transform.localPosition.x, NXY.x);
            }
            else
            {
                if (KeyMold.transform.localPosition.y > NXY.y)
                {
                    KeyMold.transform.localPosition = new Vector2(KeyMold.transform.localPosition.x, NXY.y);
                }
            }
            // The stream window is local x strictly between 6 and 18 and y strictly between -74
            // and -38. The first frame inside only calls OnTheWaterOn, and SetWater starts on the
            // next frame. Leaving the window on either axis clears the fill.
            if (WaterOn)
            {
                if (!OnTheWater)
                {
                    if (KeyMold.transform.localPosition.x > 6 && KeyMold.transform.localPosition.x < 18)
                    {
                        if (KeyMold.transform.localPosition.y > -74 && KeyMold.transform.localPosition.y < -38)
                        {
                            OnTheWaterOn();
                        }
                    }
                }
                else
                {
                    if (KeyMold.transform.localPosition.x > 6 && KeyMold.transform.localPosition.x < 18)
                    {
                        if (KeyMold.transform.localPosition.y > -74 && KeyMold.transform.localPosition.y < -38)
                        {
                            SetWater();
                        }
                        else
                        {
                            OnTheWaterOff();
                        }
                    }
                    else
                    {
                        OnTheWaterOff();
                    }
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// The fill follows the mold's local y. At y -50 the mask y-scale is -50 + 74 = 24 and the
    /// bottom animation moves to -50 + 16 = -34. Inside the window the scale stays between 0 and
    /// 36.
    /// </summary>
    void SetWater()
    {
        Mask.transform.localScale = new Vector3(Mask.transform.localScale.x, KeyMold.transform.localPosition.y + 74, Mask.transform.localScale.z);
        WaterBottomAni.transform.localPosition = new Vector2(WaterBottomAni.transform.localPosition.x, KeyMold.transform.localPosition.y + 16);
    }
}
