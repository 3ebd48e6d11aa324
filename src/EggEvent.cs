using UnityEngine;

/// <summary>
/// The egg UI that Refiframe.EventOn opens.
/// </summary>
public class EggEvent : MonoBehaviour
{
    public RectTransform myRectTrf;
}
