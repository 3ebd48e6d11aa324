/*
 * Manages one item slot on a Refiframe; the GameObject name decides whether it is the upper or the
 * lower slot. Clicking an empty slot moves the selected inventory item into it, and clicking a
 * filled slot returns the item to the inventory. After every change, the slot state is written
 * into variables on the frame's InveMode FSM, and it is read back on enable. Two specific item
 * names also set saved flags, drive an animation FSM and flip the frame's EggEvent flag.
 */
using DG.Tweening;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlaceItem : SLobject
{
    public Refiframe myFrame;

    public bool isUpPlace;

    public bool isItemOn;

    public string onItemName;

    public PlayMakerFSM myFsm;

    public PlayMakerFSM AniFsm;

    public PlayMakerFSM ExitFsm;

    public GameObject Seen;

    private void SaveState()
    {
        // Only objects named OnUpperItem or OnLowerItem write anything; any other name leaves the
        // FSM untouched.
        if (name == "OnUpperItem")
        {
            this.myFsm.FsmVariables.FindFsmBool("RefriUpperItemOn").Value = this.isItemOn;
            this.myFsm.FsmVariables.FindFsmString("UpperItemName").Value = this.onItemName;
        }
        else if (name == "OnLowerItem")
        {
            this.myFsm.FsmVariables.FindFsmBool("RefriLowerItemOn").Value = this.isItemOn;
            this.myFsm.FsmVariables.FindFsmString("LowerItemName").Value = this.onItemName;
        }
    }

    private void LoadState()
    {
        bool itemOn = false;
        string itemName = string.Empty;
        // The item name is read only when the on flag is set, so a leftover name with the flag off
        // restores nothing.
        if (name == "OnUpperItem")
        {
            itemOn = this.myFsm.FsmVariables.FindFsmBool("RefriUpperItemOn").Value;
            if (itemOn)
            {
                itemName = this.myFsm.FsmVariables.FindFsmString("UpperItemName").Value;
            }
        }
        else if (name == "OnLowerItem")
        {
            itemOn = this.myFsm.FsmVariables.FindFsmBool("RefriLowerItemOn").Value;
            if (itemOn)
            {
                itemName = this.myFsm.FsmVariables.FindFsmString("LowerItemName").Value;
            }
        }
        // init goes through SetItem, which also removes that name from the inventory and writes
        // the state back to the FSM.
        this.init(itemOn, itemName);
    }

    public void OnEnable()
    {
        // The FSM is fetched first because LoadState, and the SetItem call it may lead to, both
        // read it.
        this.myFsm = this.myFrame.gameObject.GetComponent<InveMode>().myFSM;
        this.LoadState();
    }

    public void init(bool itemOn, string itemName = "")
    {
        if (itemOn)
        {
            this.SetItem(itemName);
        }
    }

    public void OnClick()
    {
        if (this.isItemOn)
        {
            this.GetItem();
        }
        else if (ObjectManager.GetInstance.TargetItem && ObjectManager.GetInstance.TargetItem.name != "곧 부화하는 새알")
        {
            this.SetItem(ObjectManager.GetInstance.TargetItem.name);
        }
    }

    public void SetItem(string ItemName)
    {
        ObjectManager.GetInstance.RemoveItemByString(ItemName);
        this.isItemOn = true;
        this.onItemName = ItemName;
        // The sprite is taken from a prefab at Prefab/ plus the item name under Resources, so
        // every placeable item needs such a prefab.
        GameObject itemPrefab = Resources.Load("Prefab/" + ItemName) as GameObject;
        GetComponent<BoxCollider2D>().enabled = true;
        this.Seen.GetComponent<SpriteRenderer>().enabled = true;
        this.Seen.GetComponent<SpriteRenderer>().sprite = itemPrefab.GetComponent<SpriteRenderer>().sprite;
        // World size is pixels / pixelsPerUnit * scale. A sprite at 1 pixel per unit and scale
        // 0.01 shows at the same size as one at 100 pixels per unit and scale 1.
        if (itemPrefab.GetComponent<SpriteRenderer>().sprite.pixelsPerUnit == 1f)
        {
            this.Seen.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
        }
        else
        {
            this.Seen.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        // Placing this item starts its animation and clears the frame's EggEvent; GetItem sets the
        // flag again when the item is taken out.
        if (ItemName == "곧 부화하는 새알")
        {
            this.AniFsm.SendEvent("PlayAni");
            this.myFrame.EggEvent = false;
        }
        this.SaveState();
    }

    public void GetItem()
    {
        if (this.onItemName == "곧 부화하는 새알")
        {
            this.SaveToCurrent(true, "FirstRoom.getTheHatchingEgg");
            this.AniFsm.SendEvent("OffAni");
            this.myFrame.EggEvent = true;
        }
        else if (this.onItemName == "얼음 열쇠")
        {
            this.SaveToCurrent(true, "FirstRoom.getTheIceKey");
        }
        this.isItemOn = false;
        // onItemName is cleared only after the item is handed back, because GetItemS takes the
        // name.
        ObjectManager.GetInstance.GetItemS(this.onItemName);
        this.Seen.GetComponent<SpriteRenderer>().enabled = false;
        this.onItemName = string.Empty;
        this.SaveState();
    }
}
