/*
 * Colours a wall lamp from the CasinoRoom palette and saves whether it is active and its colour
 * index. On Awake, an active lamp is tagged "Event" and its saved colour is applied. SetNextColor
 * cycles the colour, saves it and asks the room to check.
 */
using UnityEngine;
using DG.Tweening;

public class WallLamp : SLobject {
    [SerializeField] CasinoRoom casinoRoom;
    [SerializeField] Color[] CYK;
    [SerializeField] SpriteRenderer myRen;
    public int myColorNumber;
    string myScene;
    bool isActive = false;

    void Awake()
    {
        // Replaces any renderer set in the Inspector.
        myRen = GetComponent<SpriteRenderer>();
        myScene = gameObject.scene.name;

        this.easyLoad(ref isActive, "isActive");
        // The saved colour is restored only when the loaded flag is true.
        if (isActive == true)
        {
            tag = "Event";
            if (this.easyLoad(ref myColorNumber, "myColorNumber"))
            {
                SetTileColor(myColorNumber);
            }
        }
    }

    public void activeLamp()
    {
        isActive = true;
        tag = "Event";
        this.easySave(isActive, "isActive");
    }

    public void SetTileColor(int N)
    {
        myRen.color = casinoRoom.ColorDatasForlamp[N]; 
        myColorNumber = N;
    }

    public void SetNextColor()
    {
        // Wraps around. With three colours, index 2 goes back to 0.
        if (myColorNumber == casinoRoom.ColorDatasForlamp.Length - 1)
        {
            SetTileColor(0);
        }
        else
        {
            // The field is incremented before the call, so SetTileColor gets the new index.
            SetTileColor(myColorNumber += 1); 
        }

        this.easySave(myColorNumber, "myColorNumber");
        casinoRoom.CheckLamp();
    }
}
