/*
 * Copies each door's open flag into FSM bools named Desk1isopen, Desk2isopen and so on, then sends
 * SaveData. LoadData reads those same bools back into each door's Init.
 */
using UnityEngine;

public class DeskInveMode : InveMode
{
    public DeskDoor[] DeskDoors;

    bool K;

    public void SaveData()
    {
        for(int i=0;i<DeskDoors.Length;i++)
        {
            myFSM.FsmVariables.FindFsmBool("Desk" + (i + 1) + "isopen").Value = DeskDoors[i].isOpen;
        }

        myFSM.SendEvent("SaveData");
    }

    public void LoadData()
    {
        for (int i = 0; i < DeskDoors.Length; i++)
        {
            DeskDoors[i].Init(myFSM.FsmVariables.FindFsmBool("Desk" + (i + 1) + "isopen").Value);
        }
    }
}
