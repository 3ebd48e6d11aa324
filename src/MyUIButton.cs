/*
 * Caches the Tutorial_Button on the same GameObject at Start and takes no action on pointer-down
 * events.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MyUIButton : MonoBehaviour, IPointerDownHandler {
    private Tutorial_Button myTB;
    bool _pressed;

    // Use this for initialization
    void Start()
    {
        myTB = GetComponent<Tutorial_Button>();
        
    }
    public void OnPointerDown(PointerEventData eventData)
    {
    }


}
