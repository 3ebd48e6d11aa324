/*
 * Moves one reel of SlotContents. SetCenterPosi lays the contents out in 27-unit steps around a
 * chosen center index. Rotate scrolls every content downward, moves any that pass below the window
 * back to the top, then snaps the layout to a new center. Each line's content numbers persist
 * through ES2 under a tag built from the GameObject name: OnEnable restores them when a save
 * exists, and SaveCardData writes them after swaps.
 */
using System.Collections;
using UnityEngine;

public class JackPotLine : MonoBehaviour
{
    public SlotContents[] myContents;

    public int centerInt;

    private int[] contentNumbers;

    public float speed = 512f;

    public int DebugInt = 48;

    private void OnEnable()
    {
        // LoadCardData fills contentNumbers only when the key exists. SetCardDatas is guarded by
        // the same check so it never indexes an unloaded array.
        this.LoadCardData();
        if (ES2.Exists(ObjectManager.GetInstance.currentDataName + "?tag=FrameSlotMachine." + name))
        {
            this.SetCardDatas();
        }
    }

    public void SetCardDatas()
    {
        for (int i = 0; i < this.myContents.Length; i++)
        {
            this.myContents[i].SetContentData(this.contentNumbers[i]);
        }
    }

    public void DoRotate(int PlusValue)
    {
        StartCoroutine(this.Rotate(PlusValue));
    }

    /// <summary>
    /// Puts content cen at y = 0 by starting two indices above it. With 5 contents and cen = 1,
    /// topIndex is 4, and contents 4, 0, 1, 2, 3 get y = 54, 27, 0, -27, -54. Indices wrap only
    /// once, so cen must be a valid index.
    /// </summary>
    public void SetCenterPosi(int cen)
    {
        this.centerInt = cen;
        int topIndex = cen - 2;
        if (topIndex < 0)
        {
            topIndex = this.myContents.Length + topIndex;
        }
        for (int i = 0; i < this.myContents.Length; i++)
        {
            int index = topIndex + i;
            if (index >= this.myContents.Length)
            {
                index -= this.myContents.Length;
            }
            Vector3 localPosition = this.myContents[index].myTr.localPosition;
            localPosition.y = 54 - 27 * i;
            this.myContents[index].myTr.localPosition = localPosition;
        }
    }

    public IEnumerator Rotate(int PlusMove)
    {
        // PlusMove counts slots of 27 units each; the loop runs until the summed travel exceeds
        // PlusMove * 27.
        float toMove = PlusMove * 27;
        float tmpMove = 0f;
        for (;;)
        {
            for (int i = 0; i < this.myContents.Length; i++)
            {
                this.myContents[i].myTr.localPosition -= new Vector3(0f, 1f, 0f) * (this.speed * Time.deltaTime);
                // A content below -64 jumps to 27 above a neighbour. For most contents that is the
                // next index, minus this frame's step because that content has not moved yet this
                // frame. For the last index it is content 0, which has already moved.
                if (this.myContents[i].myTr.localPosition.y < -64f)
                {
                    if (i == this.myContents.Length - 1)
                    {
                        this.myContents[i].myTr.localPosition = new Vector3(0f, this.myContents[0].myTr.localPosition.y + 27f, 0f);
                    }
                    else
                    {
                        this.myContents[i].myTr.localPosition = new Vector3(0f, this.myContents[i + 1].myTr.localPosition.y + 27f - this.speed * Time.deltaTime, 0f);
                    }
                }
            }
            tmpMove += this.speed * Time.deltaTime;
            // Any overshoot within the last frame is discarded when SetCenterPosi snaps the
            // layout.
            if (tmpMove > toMove)
            {
                break;
            }
            yield return null;
        }
        // Moving down lowers the center index. For example, centerInt 2 and PlusMove 16 give 2 - 1
        // = 1.
        int newCenter = this.centerInt - PlusMove % 5;
        if (newCenter < 0)
        {
            newCenter = this.myContents.Length + newCenter;
        }
        this.SetCenterPosi(newCenter);
        SoundManager.GetInstance.RegionSoundFSM.SendEvent("DalGak");
        yield break;
    }

    /// <summary>
    /// Reads the numbers straight from the contents, so Swap updates both numbers before calling
    /// this.
    /// </summary>
    public void SaveCardData()
    {
        this.contentNumbers = new int[this.myContents.Length];
        for (int i = 0; i < this.myContents.Length; i++)
        {
            this.contentNumbers[i] = this.myContents[i].number;
        }
        ES2.Save(this.contentNumbers, ObjectManager.GetInstance.currentDataName + "?tag=FrameSlotMachine." + name);
    }

    public void LoadCardData()
    {
        if (ES2.Exists(ObjectManager.GetInstance.currentDataName + "?tag=FrameSlotMachine." + name))
        {
            this.contentNumbers = ES2.LoadArray<int>(ObjectManager.GetInstance.currentDataName + "?tag=FrameSlotMachine." + name);
        }
    }
}
