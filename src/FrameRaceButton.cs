/*
 * A MonoBehaviour whose mouse-down handler has an empty body, so clicks on its object do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FrameRaceButton : MonoBehaviour
{

    void OnMouseDown()
    {
    }
}
