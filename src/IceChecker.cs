/*
 * On click, reads the upper item name from the FSM. For either of two specific names, it places a
 * different item on MP through PlaceItem.SetItem; any other name does nothing.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class IceChecker : MonoBehaviour
{
    public PlayMakerFSM myFSM;

    public PlayMakerFSM ShakerFSM;

    public PlaceItem MP;

    private void OnMouseDown()
    {
        if (this.myFSM.FsmVariables.FindFsmString("UpperItemName").Value == "물이 찬 키몰드")
        {
            this.MP.SetItem("얼음 열쇠");
        }
        else if (this.myFSM.FsmVariables.FindFsmString("UpperItemName").Value == "새알")
        {
            this.MP.SetItem("곧 부화하는 새알");
        }
    }
}
