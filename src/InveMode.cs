/*
 * SaveData forwards a SaveData event to the assigned PlayMaker FSM. LoadData has an empty body.
 */
using UnityEngine;

public class InveMode : MonoBehaviour
{
    public GameObject Parent;
    public PlayMakerFSM myFSM;

    public void SaveData()
    {
        myFSM.SendEvent("SaveData");
    }

    public void LoadData()
    {

    }
}
