/*
 * Keeps a persisted countdown that starts at 2. Each DownCount saves the lowered value, and
 * reaching exactly 0 marks the room clear and saves that flag too.
 */
using UnityEngine;

public class ThreeRoomBase : SLobject
{

    [SerializeField]
    private bool isClear;
    [SerializeField]
    private string SaveTileClearID = "ArcadeRoom.allTileClear";

    [SerializeField]
    private string SaveCountID = "ArcadeRoom.TileClearCount";
    [SerializeField]
    private int Count = 2;

    private void Start()
    {
        this.LoadFromCurrent(ref Count, SaveCountID);
        this.LoadFromCurrent(ref isClear, SaveTileClearID);
    }

    public void DownCount()
    {
        // The decrement happens first, so the saved value is the new count, and only the call that
        // reaches 0 triggers SetClear.
        this.SaveToCurrent(Count -= 1, SaveCountID);
        if(Count.Equals(0))
        {
            SetClear();
        }
    }

    private void SetClear()
    {
        isClear = true;
        this.SaveToCurrent(isClear, SaveTileClearID);
    }
}
