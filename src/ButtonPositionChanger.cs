/*
 * Lets the player drag the UI button Abutton: a press starts a coroutine that follows the pointer
 * each frame and passes the position to ButtonManager.SetButtonPosition. Two instances are paired
 * through another, and a press is ignored while the partner is dragging, so only one of the pair
 * moves at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonPositionChanger : MonoBehaviour,IPointerUpHandler,IPointerDownHandler
{
    public bool isJoys;

    public Image myRenderer;
    public Color downColor;
    public Color upColor;

    public ButtonPositionChanger another;


    public RectTransform Abutton;

    public bool dragging;
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!another.dragging) 
        {
            StartCoroutine(MoveButton3());
            dragging = true;
        }
    }

    /// <summary>
    /// Release is detected by polling inside MoveButton3, not here.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
    }

    
    public IEnumerator MoveButton3()
    {
        myRenderer.color = downColor;
        Vector2 BeforeAnchor = new Vector2(Abutton.anchorMin.x, Abutton.anchorMax.y);
        Vector2 firstnormalized = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        Abutton.anchorMin = new Vector2(firstnormalized.x, firstnormalized.y);
        Abutton.anchorMax = new Vector2(firstnormalized.x, firstnormalized.y);
        Vector2 AfterAnchor = new Vector2(Abutton.anchorMin.x, Abutton.anchorMax.y);

        // Gap is the pointer's offset from the button's anchor, and the next lines put the anchors
        // back to BeforeAnchor; for example, an anchor at (0.2, 0.3) pressed at (0.25, 0.35) gives
        // a gap of (0.05, 0.05).
        Vector2 GapOfAnchor = AfterAnchor - BeforeAnchor;
        Vector2 SumAnchor = AfterAnchor - GapOfAnchor;
        Abutton.anchorMin = new Vector2(SumAnchor.x, SumAnchor.y);
        Abutton.anchorMax = new Vector2(SumAnchor.x, SumAnchor.y);

        while(true)
        {
            Vector2 normalized = Camera.main.ScreenToViewportPoint(Input.mousePosition);

            // Subtracting the gap keeps the grab point under the pointer: with that gap, moving
            // the pointer to (0.5, 0.5) places the anchor at (0.45, 0.45).
            normalized -= GapOfAnchor;
            if (Input.GetMouseButtonUp(0))
            {
                dragging = false;
                myRenderer.color = upColor;
                yield break;
            }
            if (Input.touchCount > 0)
            { 
                if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    dragging = false;
                    myRenderer.color = upColor;
                    yield break;
                }
            }

            ButtonManager.GetInstance.SetButtonPosition(Abutton,normalized);

            yield return null;
        }
    }
}
