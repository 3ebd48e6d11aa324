using UnityEngine;

/// <summary>
/// On objects detected as events: where the question mark goes and which mark it shows.
/// </summary>
public class EventObject : MonoBehaviour
{
    // EventQuestionMark의 스프라이트 순서
    public enum EventType
    {
        Normal,
        Talk,
        Door
    }

    public Vector3 questionMarkPosition;
    public EventType myEventType;
}
