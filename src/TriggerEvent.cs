/*
 * Sends "Wait" to this object's PlayMakerFSM whenever any 2D collider enters its trigger.
 */
using UnityEngine;

public class TriggerEvent : MonoBehaviour
{
    private PlayMakerFSM myFSM;

    private void Awake()
    {
        if (GetComponent<PlayMakerFSM>())
            myFSM = GetComponent<PlayMakerFSM>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        myFSM.SendEvent("Wait");
    }
}
