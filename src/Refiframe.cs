/*
 * Tracks on-flags for an upper and a lower object, plus an EggEvent flag that PlaceItem sets and
 * clears. ClickArea toggles only the upper flag; the lower area does nothing. EventOn acts only
 * while EggEvent is set. It clears the flag, shows the event UI, moves it under the GameManager
 * and positions it through ButtonManager.
 */
using UnityEngine;

public class Refiframe : MonoBehaviour
{
    public GameObject UpperObject;

    public GameObject LowerObject;

    public GameObject EggEventUI;

    public bool isUpperObjectOn;

    public bool isLowerObjectOn;

    /// <summary>
    /// PlaceItem.GetItem sets this true, and PlaceItem.SetItem or EventOn set it false.
    /// </summary>
    public bool EggEvent;

    public DeskDoor UpperDoor;

    public DeskDoor lowerDoor;

    public void ClickArea(string Area)
    {
        if (Area == "Upper")
        {
            if (this.isUpperObjectOn)
            {
                this.UpperObjectOff();
            }
            else
            {
                this.UpperObjectOn();
            }
        }
        else if (Area == "Lower")
        {
        }
    }

    public void UpperObjectOn()
    {
        this.isUpperObjectOn = true;
    }

    public void UpperObjectOff()
    {
        this.isUpperObjectOn = false;
    }

    public void LowerObjectOn()
    {
        this.isLowerObjectOn = true;
    }

    public void LowerObjectOff()
    {
        this.isLowerObjectOn = false;
    }

    public void EventOn()
    {
        if (this.EggEvent)
        {
            EggEvent eggEvent = this.EggEventUI.GetComponent<EggEvent>();
            // Cleared first, so a second EventOn call does not show the UI again.
            this.EggEvent = false;
            this.EggEventUI.SetActive(true);
            this.EggEventUI.transform.parent = GameManager.GetInstance.transform;
            ButtonManager.GetInstance.SetRectPosi(eggEvent.myRectTrf, new Vector2(0.5f, 0.85f));
            // Assigning transform.parent keeps world scale, which changes localScale under the new
            // parent. Resetting it gives the UI the GameManager's scale.
            eggEvent.myRectTrf.localScale = Vector3.one;
        }
    }
}
