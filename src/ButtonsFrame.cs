using UnityEngine;

/// <summary>
/// Elevator buttons: each room's button, and the number of the button each badge places.
/// </summary>
public class ButtonsFrame : MonoBehaviour
{
    [System.Serializable]
    public struct Room
    {
        public Transform ButtonTrf;
    }

    public Room[] Rooms;
    public stringToInt badgeNameToNumDictionay;
}
