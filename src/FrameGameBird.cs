using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bird shooting mini-game: cleared when its last live bird dies.
/// </summary>
public class FrameGameBird : MonoBehaviour
{
    [System.Serializable]
    public struct Values
    {
        // 새가 날 수 있는 범위 (로컬 좌표)
        public float edgeL;
        public float edgeR;
        public float edgeD;
        public float edgeU;
        public GameObject shotEffect;   // 총알이 맞은 자리의 효과
    }

    public Values myValues;
    public List<GameObject> birds = new List<GameObject>();
    public PlayMakerFSM myFSM;

    public void birdDecrease(GameObject bird)
    {
        birds.Remove(bird);
        if (birds.Count == 0)
        {
            myFSM.SendEvent("Clear");
        }
    }
}
