/*
 * Drives the slot machine's repair view. When enabled, it copies the JackPot frame's saved center
 * indices onto its own lines. It opens its door once and saves that state, and it counts nested
 * swap locks so the door collider stays off while any swap runs. SlotContents calls Lock and
 * UnLock around each swap animation.
 */
using UnityEngine;

public class FrameSlotMachineFixer : SLobject
{
    [SerializeField]
    private FrameJackPot casinoSMFrame;

    [SerializeField]
    private GameObject OpenObjects;

    [SerializeField]
    private GameObject Door;

    public Color32 ChageColor;

    public bool OpenAlredy;

    public SpriteRenderer illusion;

    public JackPotLine[] myLines;

    public BoxCollider2D door;

    public int BCount;

    private void Start()
    {
        // A saved open state reopens the view on start; Open skips the save because the flag is
        // already true.
        this.easyLoad(ref this.OpenAlredy, "OpenAlredy");
        if (this.OpenAlredy)
        {
            this.Open();
        }
    }

    private void OnEnable()
    {
        // Reads the stored centers rather than the frame's live state, so the view shows the last
        // saved spin. Line i here mirrors line i of the frame.
        this.casinoSMFrame.LoadCenterData();
        for (int i = 0; i < this.myLines.Length; i++)
        {
            this.myLines[i].SetCenterPosi(this.casinoSMFrame.myLines[i].centerInt);
        }
    }

    public void Open()
    {
        if (!this.OpenAlredy)
        {
            this.OpenAlredy = true;
            this.easySave(this.OpenAlredy, "OpenAlredy");
        }
        this.Door.SetActive(false);
        this.OpenObjects.SetActive(true);
    }

    /// <summary>
    /// Overlapping swaps nest through BCount: the collider goes off on the first Lock and comes
    /// back only when UnLock brings the count back to zero.
    /// </summary>
    public void Lock()
    {
        this.BCount++;
        if (this.BCount == 1)
        {
            this.door.enabled = false;
        }
    }

    public void UnLock()
    {
        this.BCount--;
        if (this.BCount == 0)
        {
            this.door.enabled = true;
        }
    }

    public bool itemCompare()
    {
        // True only when the selected item has this one fixed name.
        return ObjectManager.GetInstance.TargetItemName() == "십자드라이버";
    }
}
