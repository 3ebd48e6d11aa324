/*
 * Places one room's button inside this area. On Start it loads the saved button number, and if one
 * is set it moves that room's ButtonTrf under Trf at setPosi and shows it. SaveButton turns a
 * badge name into a number, persists it, writes a per-name flag, and places the button. TouchReact
 * sends the FSM "AddButton" or "Hall" depending on the held item's tag.
 */
using UnityEngine;

public class ElevatorButtonArea : SLobject
{
    [SerializeField]
    private ButtonsFrame myFrame;
    [SerializeField]
    private PlayMakerFSM myFSM;

    public Transform Trf;
    /// <summary>
    /// A value of -1 means no button has been chosen, and SetOnButton then does nothing.
    /// </summary>
    public int myButtonNumber = -1;
    private Vector3 setPosi = new Vector3(0, 0, -1f);

    public void Start()
    {
        LoadButton();
    }

    public void SetOnButton()
    {
        if (myButtonNumber != -1)
        {
            var ps = myFrame.Rooms[myButtonNumber].ButtonTrf;
            ps.parent = Trf;

            //위치설정
            ps.localPosition = setPosi;
            ps.gameObject.SetActive(true);
        }
    }

    public void LoadButton()
    {
        this.easyLoad(ref myButtonNumber, "myButtonNumber");
        SetOnButton();

    }

    public void SaveButton(string buttonName)
    {
        SoundManager.GetInstance.PublicSoundFSM.SendEvent("ClickOn");
        // The Dictionary indexer throws if buttonName has no entry in badgeNameToNumDictionay.
        myButtonNumber = myFrame.badgeNameToNumDictionay.Value[buttonName];
        this.easySave(myButtonNumber, "myButtonNumber");
        // The flag key joins currentDataName, the tag prefix and the button name, and it is
        // written only the first time that name is set.
        if (!ES2.Exists(ObjectManager.GetInstance.currentDataName + "?tag=ArcadeRoom.set" + buttonName))
        {
            ES2.Save(true, ObjectManager.GetInstance.currentDataName + "?tag=ArcadeRoom.set" + buttonName);
        }
       
        SetOnButton();
    }
    public void TouchReact()
    {
        if (ObjectManager.GetInstance.TargetItemTag() == "Badge")
        {
            myFSM.SendEvent("AddButton");
        }
        else
        {
            myFSM.SendEvent("Hall");
        }
    }


}
