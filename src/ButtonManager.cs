using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Holds the on-screen buttons and whether map and menu touches are allowed. Touch is locked for
/// as long as any lock reason is held: an unlock with a reason still in lockingReasons leaves
/// everything locked.
/// </summary>
public class ButtonManager : Singleton<ButtonManager>
{
    //--> 터치 잠금
    public List<string> lockingReasons = new List<string>();
    public bool MapTouchOn = true;
    public bool MenuTouchOn = true;

    //--> 감지 상태
    public bool isDIOn;   // 아이템 감지중
    public bool isDEOn;   // 이벤트 감지중

    //--> 화면 버튼
    public MonoBehaviour myJoy;
    public Button AButton;
    public bool isDynamic;
    public GameObject myJoyDragButton;
    public GameObject AButtonDragButton;

    public Button ExitButton;

    public void AddLockReason(string reason)
    {
        lockingReasons.Add(reason);
        LockMapTouch();
    }

    public void RemoveLockReason(string reason)
    {
        lockingReasons.Remove(reason);
        UnLockMapTouch();
    }

    public void LockMapTouch()
    {
        MapTouchOn = false;
        MenuTouchOn = false;
        HideButton();
    }

    public void UnLockMapTouch()
    {
        // 잠금 이유가 남아있으면 풀지 않는다.
        if (lockingReasons.Count == 0)
        {
            MapTouchOn = true;
            MenuTouchOn = true;
            ButtonAppear();
        }
    }

    public void ButtonAppear()
    {
        myJoy.gameObject.SetActive(true);
        AButton.gameObject.SetActive(true);
    }

    public void HideButton()
    {
        myJoy.gameObject.SetActive(false);
        AButton.gameObject.SetActive(false);
    }

    public void DetectOn()
    {
        isDIOn = true;
    }

    public void DetectOff()
    {
        isDIOn = false;
    }

    public void EventOn()
    {
        isDEOn = true;
    }

    public void EventOff()
    {
        isDEOn = false;
    }

    public void ExitButtonOn(UnityAction action)
    {
        ExitButton.gameObject.SetActive(true);
        ExitButton.onClick.AddListener(action);
    }

    public void ExitButtonOff(UnityAction action)
    {
        ExitButton.onClick.RemoveListener(action);
        ExitButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// point is in viewport fractions (0..1): both anchors are put on it.
    /// </summary>
    public void SetRectPosi(RectTransform rect, Vector2 point)
    {
        rect.anchorMin = point;
        rect.anchorMax = point;
    }

    public void SetButtonPosition(RectTransform rect, Vector2 point)
    {
        SetRectPosi(rect, point);
    }
}
