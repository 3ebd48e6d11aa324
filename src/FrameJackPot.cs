/*
 * Runs a slot-machine puzzle. RotateAll starts every JackPotLine spinning and waits on the last
 * line's coroutine. It then saves each line's center index and, when all centers show the same
 * content number, tints the inner frame and plays a blink sequence through a PlayMaker FSM. While
 * lines move, isSpining and the disabled exit button stop a second spin or an exit. Center indices
 * persist through ES2 under a key built from the current data name and saveArrayName, and Start
 * restores them before placing each line.
 */
using System;
using System.Collections;
using DG.Tweening;
using HutongGames.PlayMaker;
using UnityEngine;

[Serializable]
public class ContentInfo
{
    public string name;

    public Sprite Visual;

    public RuntimeAnimatorController myController;
}

public class FrameJackPot : SLobject
{
    /// <summary>
    /// Indexed by content number: SlotContents.SetContentData reads the name, sprite and animator
    /// controller from ContentDB[number].
    /// </summary>
    public ContentInfo[] ContentDB;

    [SerializeField]
    private FrameVendingMachine myVendingMachine;

    [SerializeField]
    private BoxCollider2D exitButton;

    [SerializeField]
    private SpriteRenderer YellowPart;

    [SerializeField]
    private PlayMakerFSM YellowPartFSM;

    /// <summary>
    /// Line i spins (FirstRotate + GapRotate * i) * 5 + rValue steps. With the defaults 3, 1 and 1,
    /// three lines spin 16, 21 and 26 steps, so later lines stop later.
    /// </summary>
    public int rValue = 1;

    public int FirstRotate = 3;

    public int GapRotate = 1;

    public bool isSpining;

    public JackPotLine[] myLines;

    /// <summary>
    /// This class only sets this true, so Blank waits until other code sets it false.
    /// </summary>
    public bool WaitForFSM;

    [SerializeField]
    private SpriteRenderer InnerFrameRender;

    /// <summary>
    /// The blink loop count passed to the FSM. The frame color tween lasts blankN * 0.2 seconds.
    /// </summary>
    public int blankN = 1;

    public string saveArrayName = "ThreeRoomSMArrays";

    private void Start()
    {
        // Loading before positioning lets saved centers override the centerInt values set in the
        // scene. Without a save, the scene values stay.
        this.LoadCenterData();
        for (int i = 0; i < this.myLines.Length; i++)
        {
            this.myLines[i].SetCenterPosi(this.myLines[i].centerInt);
        }
    }

    public void RotateAll()
    {
        if (!this.isSpining)
        {
            SoundManager.GetInstance.PublicSoundFSM.SendEvent("EventBeep");
            StartCoroutine(this.Rotate());
        }
    }

    private IEnumerator Rotate()
    {
        this.isSpining = true;
        this.exitButton.enabled = false;
        // All lines but the last spin in parallel and are not awaited. Only the last line is
        // yielded on, and it has the longest spin when GapRotate is positive.
        for (int i = 0; i < this.myLines.Length - 1; i++)
        {
            StartCoroutine(this.myLines[i].Rotate((this.FirstRotate + this.GapRotate * i) * 5 + this.rValue));
        }
        int j = this.myLines.Length - 1;
        yield return StartCoroutine(this.myLines[j].Rotate((this.FirstRotate + this.GapRotate * j) * 5 + this.rValue));
        // Centers are saved as soon as the last line stops, so
        // FrameSlotMachineFixer.LoadCenterData reads the new positions.
        this.SaveCenterData();
        bool isJack = this.CheckCenter();
        this.WaitForFSM = true;
        if (isJack)
        {
            // The color comes from mapping the matching content number through the vending
            // machine's SolutionNumbers_Bird7 table. Its values are used as 1-based indices into
            // colorNumbers, hence the - 1.
            this.InnerFrameRender.DOColor(this.myVendingMachine.colorNumbers[this.myVendingMachine.SolutionNumbers_Bird7[this.myLines[0].myContents[this.myLines[0].centerInt].number] - 1], this.blankN * 0.2f);
            yield return StartCoroutine(this.Blank(this.blankN));
        }
        this.isSpining = false;
        this.exitButton.enabled = true;
        yield break;
    }

    private bool CheckCenter()
    {
        int centerNumber = this.myLines[0].myContents[this.myLines[0].centerInt].number;
        bool result = true;
        for (int i = 1; i < this.myLines.Length; i++)
        {
            if (centerNumber != this.myLines[i].myContents[this.myLines[i].centerInt].number)
            {
                result = false;
                break;
            }
        }
        if (result)
        {
            print(centerNumber + " is JackPot!!");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Passes the loop count to the YellowPart FSM and triggers PlayAnim on every center content.
    /// It then yields each frame until WaitForFSM goes false, and only then returns the contents to
    /// idle.
    /// </summary>
    private IEnumerator Blank(int loopCount)
    {
        this.WaitForFSM = true;
        this.YellowPartFSM.FsmVariables.FindFsmInt("LoopCount").Value = loopCount;
        this.YellowPartFSM.SendEvent("Blank");
        for (int i = 0; i < this.myLines.Length; i++)
        {
            this.myLines[i].myContents[this.myLines[i].centerInt].GetComponent<Animator>().SetTrigger("PlayAnim");
        }
        while (this.WaitForFSM)
        {
            yield return null;
        }
        for (int i = 0; i < this.myLines.Length; i++)
        {
            this.myLines[i].myContents[this.myLines[i].centerInt].GetComponent<Animator>().SetTrigger("PlayIdle");
        }
        yield break;
    }

    public void SaveCenterData()
    {
        int[] centers = new int[this.myLines.Length];
        for (int i = 0; i < this.myLines.Length; i++)
        {
            centers[i] = this.myLines[i].centerInt;
        }
        ES2.Save(centers, ObjectManager.GetInstance.currentDataName + "?tag=" + this.saveArrayName);
    }

    public void LoadCenterData()
    {
        // Without a save, the centers stay as they are. The loop reads centers[i] for every line,
        // so the saved array must be at least as long as myLines.
        if (ES2.Exists(ObjectManager.GetInstance.currentDataName + "?tag=" + this.saveArrayName))
        {
            int[] centers = ES2.LoadArray<int>(ObjectManager.GetInstance.currentDataName + "?tag=" + this.saveArrayName);
            for (int i = 0; i < this.myLines.Length; i++)
            {
                this.myLines[i].centerInt = centers[i];
            }
        }
    }
}
