/*
 * Intro screen: on Start the buttons are disabled while a white, fully opaque image fades to
 * transparent over one second with DOTween, then the image is hidden and the buttons re-enabled.
 * AutoLoadButtonSet shows the auto-load button only when the autosave file exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class IntroSceneUI : MonoBehaviour {
    [SerializeField]
    Button[] buttons;
    [SerializeField]
    Image fade;
    [SerializeField]
    GameObject AutoLoadButtonObj;
    public void Start()
    {
        StartCoroutine(OpenFade());
    }

    IEnumerator OpenFade()
    {
        LockButtons();
        fade.gameObject.SetActive(true);
        fade.color = new Color(1, 1, 1, 1f);
        Tween openFade = fade.DOFade(0, 1f);
        yield return openFade.WaitForCompletion();
        fade.gameObject.SetActive(false);
        UnLockButtons();
    }
    public void LockButtons()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // Disabling the Button component rather than the object keeps the buttons visible but
            // makes them ignore clicks.
            buttons[i].enabled=false;
        }
    }
    public void UnLockButtons()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].enabled = true;
        }
    }

    public void AutoLoadButtonSet()
    {
        if(ES2.Exists("AutoSavedData.txt"))
        {
            AutoLoadButtonObj.SetActive(true);
        }
        else 
        {
            AutoLoadButtonObj.SetActive(false);
        }
    }
}
