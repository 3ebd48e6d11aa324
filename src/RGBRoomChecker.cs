/*
 * Checks a color-sequence puzzle. The solution is a shuffled copy of solutionRGBPattern, made once
 * and saved. Each RGBAdd call pushes a code of 0, 1 or 2 into a fixed-length window of recent
 * inputs. When the window is full and matches the solution, where values of 10 or more count as
 * value - 10, it waits out any screen fade with map touch locked and sends Solving to its FSM. The
 * inputs and the window's top index persist through easySave, and the doll renderers show sprites
 * keyed by each solution entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class RGBRoomChecker : SLobject
{
    public PlayMakerFSM myFSM;

    public SpriteRenderer RedRoom;

    public SpriteRenderer BlueRoom;

    public Sprite RedRoomLock;

    public Sprite BlueRoomLock;

    public GameObject RedRoomBW;

    public GameObject BlueRoomBW;

    public int[] solutionRGBPattern;

    /// <summary>
    /// -1 means no input yet. It counts up to addedRGBPattern.Length - 1 and stays there once the
    /// window is full.
    /// </summary>
    private int addedRGBPatternTop = -1;

    public int[] addedRGBPattern;

    [SerializeField]
    private IntToSprite dollSprites;

    [SerializeField]
    private SpriteRenderer[] dollRenderers;

    private void Awake()
    {
        if (!this.easyLoad(ref this.solutionRGBPattern, "solutionRGBPattern"))
        {
            this.makeSolutionPattern();
        }
        // The window is loaded only if its top index was saved, which keeps the two in step.
        if (this.easyLoad(ref this.addedRGBPatternTop, "addedRGBPatternTop"))
        {
            this.easyLoad(ref this.addedRGBPattern, "addedRGBPattern");
        }
        this.SetDollRenderers();
    }

    /// <summary>
    /// Shuffles the values set in the inspector by drawing random remaining indices without
    /// replacement, so the result is a permutation of them; for example, [0,1,2] may become
    /// [2,0,1].
    /// </summary>
    private void makeSolutionPattern()
    {
        int[] shuffled = new int[this.solutionRGBPattern.Length];
        int index;
        List<int> list = new List<int>();
        for (int i = 0; i < this.solutionRGBPattern.Length; i++)
        {
            list.Add(i);
        }
        for (int i = 0; i < this.solutionRGBPattern.Length; i++)
        {
            index = UnityEngine.Random.Range(0, list.Count);
            shuffled[i] = this.solutionRGBPattern[list[index]];
            list.RemoveAt(index);
        }
        this.solutionRGBPattern = shuffled;
        this.easySave(this.solutionRGBPattern, "solutionRGBPattern");
    }

    private void SetDollRenderers()
    {
        for (int i = 0; i < this.solutionRGBPattern.Length; i++)
        {
            // Sprites are looked up by the raw solution value, including the 10-and-up form, not
            // by the reduced color.
            this.dollRenderers[i].sprite = this.dollSprites.Value[this.solutionRGBPattern[i]];
        }
    }

    public void RGBAdd(string addC)
    {
        // R gives 0, G gives 1, and any other string gives 2.
        int colorNumber = -1;
        if (addC == "R")
        {
            colorNumber = 0;
        }
        else if (addC == "G")
        {
            colorNumber = 1;
        }
        else
        {
            colorNumber = 2;
        }
        // While the window is filling, the top index advances and the code goes into the next
        // slot.
        if (this.addedRGBPatternTop < this.addedRGBPattern.Length - 1)
        {
            this.addedRGBPattern[this.addedRGBPatternTop += 1] = colorNumber;
        }
        else
        {
            // Once the window is full, entries shift left by one and the oldest is dropped. The
            // new code goes into the last slot, so [0,1,2] plus R becomes [1,2,0].
            for (int i = 0; i < this.addedRGBPattern.Length - 1; i++)
            {
                this.addedRGBPattern[i] = this.addedRGBPattern[i + 1];
            }
            this.addedRGBPattern[this.addedRGBPatternTop] = colorNumber;
        }
        // Only a full window is checked, so unfilled slots (0, red) never count as input.
        if (this.addedRGBPatternTop == this.addedRGBPattern.Length - 1 && this.CheckInputNumbers())
        {
            StartCoroutine(this.WaitForFade());
        }
        // Both values are saved after every input, so a reload resumes the same window.
        this.easySave(this.addedRGBPattern, "addedRGBPattern");
        this.easySave(this.addedRGBPatternTop, "addedRGBPatternTop");
    }

    public bool CheckInputNumbers()
    {
        // Compares by position over the solution's length, so addedRGBPattern must be at least
        // that long.
        for (int i = 0; i < this.solutionRGBPattern.Length; i++)
        {
            int solutionColor;
            if (this.solutionRGBPattern[i] >= 10)
            {
                // Values of 10 and up count as value - 10; for example, 12 matches an input code
                // of 2.
                solutionColor = this.solutionRGBPattern[i] - 10;
            }
            else
            {
                solutionColor = this.solutionRGBPattern[i];
            }
            if (this.addedRGBPattern[i] != solutionColor)
            {
                return false;
            }
        }
        return true;
    }

    public void WaitForRGBAdd(string addC)
    {
        StartCoroutine(this.WaitForRGBAddC(addC));
    }

    public IEnumerator WaitForRGBAddC(string addC)
    {
        // Input is held back while a map change runs and applied once it ends.
        while (GameManager.GetInstance.MapChanging)
        {
            yield return null;
        }
        this.RGBAdd(addC);
        yield break;
    }

    public void ClearRGBMap()
    {
        this.RedRoom.sprite = this.RedRoomLock;
        this.BlueRoom.sprite = this.BlueRoomLock;
        this.RedRoomBW.SetActive(true);
        this.BlueRoomBW.SetActive(true);
    }

    public IEnumerator WaitForFade()
    {
        // Map touch stays locked, with a named reason recorded, until the fade ends. Both are
        // undone before Solving is sent.
        ButtonManager.GetInstance.LockMapTouch();
        ButtonManager.GetInstance.lockingReasons.Add("WaitForFading");
        while (GameManager.GetInstance.Fading)
        {
            yield return null;
        }
        ButtonManager.GetInstance.lockingReasons.Remove("WaitForFading");
        ButtonManager.GetInstance.UnLockMapTouch();
        this.myFSM.SendEvent("Solving");
        yield break;
    }
}
