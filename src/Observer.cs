using UnityEngine;

/// <summary>
/// Listed in ObjectManager.Observers; passes an inventory change on to the FSM on its object.
/// </summary>
public class Observer : MonoBehaviour
{
    private PlayMakerFSM myFSM;

    private void Awake()
    {
        myFSM = GetComponent<PlayMakerFSM>();
    }

    public void ItemChange()
    {
        myFSM.SendEvent("ItemChange");
    }
}
