/*
 * Lets the player set a combination one slot at a time, either directly or with up/down buttons.
 * After every change it compares the whole array with the solution in the pollen data asset. On an
 * exact match it sends "Unlock" to the PlayMaker FSM, and Solution swaps the locked object for the
 * unlocked one.
 */
using PixelCrushers.DialogueSystem;
using System.Linq;
using UnityEngine;

public class ColorDoorFrame : MonoBehaviour
{
    [SerializeField] PollenDatas myPollenDatas;


    /// <summary>
    /// 总共四个数字，也代表了对应色彩槽的代表值，例如红1 橙2 黄3 绿4 青5 蓝6 紫7 黑8 白9
    /// </summary>
    public int[] Number;

    public int[] SolutionNumber;

    public TMPro.TextMeshPro[] PassWordText;

    public BoxCollider2D[] BCs;

    public BoxCollider2D CanOpenButton;

    public GameObject DoorLock;

    public GameObject DoorUnlock;

    public PlayMakerFSM myFSM;

    public void NumberChange(int i, int N)
    {
        // Slot index i is 1-based: i = 1 writes Number[0]. This path does not refresh
        // PassWordText.
        Number[i - 1] = N;
        NumberCompare();
    }


    /// <summary>
    /// 通过按钮来修改数字
    /// </summary>
    public void NumberChangeByButton(int i, bool isUp)
    {
        if (isUp)
        {
            // Values clamp rather than wrap: up stops at 9 and down stops at 0.
            if (Number[i - 1] < 9)
            {
                Number[i - 1] += 1;
            }
        }
        else
        {
            if (Number[i - 1] > 0)
            {
                Number[i - 1] -= 1;
            }
        }
        PassWordText[i - 1].text = Number[i - 1].ToString();
        NumberCompare();
    }

    void NumberCompare()
    {
        // SequenceEqual needs the same length and order, so {1,2,3} never matches {1,2,3,4}.
        if (Number.SequenceEqual(myPollenDatas.solutionNumbers))
        {
            myFSM.SendEvent("Unlock");
        }
    }

    public void Solution()
    {
        DoorLock.SetActive(false);
        DoorUnlock.SetActive(true);
    }
}
