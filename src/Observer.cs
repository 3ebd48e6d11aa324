using UnityEngine;

/// <summary>
/// Lists itself in ObjectManager.Observers while enabled; passes an inventory change on to the FSM
/// on its object.
/// </summary>
public class Observer : MonoBehaviour
{
    private PlayMakerFSM myFSM;

    private void Awake()
    {
        myFSM = GetComponent<PlayMakerFSM>();
    }

    void OnEnable()
    {
        if (ObjectManager.GetInstance)
            ObjectManager.GetInstance.Observers.Add(this);
    }

    void OnDisable()
    {
        if (ObjectManager.GetInstance)
            ObjectManager.GetInstance.Observers.Remove(this);
    }

    public void ItemChange()
    {
        myFSM.SendEvent("ItemChange");
    }
}
