using UnityEngine;

/// <summary>
/// Wall lamp room: cleared when every lamp shows its solution colour.
/// </summary>
public class CasinoRoom : MonoBehaviour
{
    public Color[] ColorDatasForlamp;
    public WallLamp[] lamps;
    public int[] solutionColorNumbers;   // lamps[i]의 정답 색 번호
    public PlayMakerFSM myFSM;

    public void CheckLamp()
    {
        for (int i = 0; i < lamps.Length; i++)
        {
            if (lamps[i].myColorNumber != solutionColorNumbers[i])
            {
                return;
            }
        }
        myFSM.SendEvent("Clear");
    }
}
