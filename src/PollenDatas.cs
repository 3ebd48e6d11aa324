/*
 * Keeps a random per-save solution that assigns each flower one of several flower-bunch prefabs.
 * Awake loads solutionNumbers or, on the first run, fills it with values 1 to 5 and saves it. Both
 * make methods look up the flower's index through the name dictionary and instantiate prefab
 * solutionNumbers[index] - 1. They place it under the given pollen transform at its origin and
 * hand it that index's sprites, with or without sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FullInspector;
using UnityEngine;

[Serializable]
public class stringToInt : fiValue<Dictionary<string, int>>
{
}

public class PollenDatas : SLobject
{
    [SerializeField]
    private stringToInt FlowerNameToIndexValue;

    public int[] solutionNumbers;

    public GameObject[] manyFlowers;

    public FlowerSpirteData[] flowerSpirteDatas;

    private void Awake()
    {
        // The length of the array set in the inspector decides how many solution entries are
        // generated.
        if (!this.easyLoad(ref this.solutionNumbers, "solutionNumbers"))
        {
            this.makeSolutionNumbers();
        }
    }

    private void makeSolutionNumbers()
    {
        for (int i = 0; i < this.solutionNumbers.Length; i++)
        {
            // Range with int arguments excludes the upper bound, so the values are 1 to 5 and
            // manyFlowers needs at least five entries.
            this.solutionNumbers[i] = UnityEngine.Random.Range(1, 6);
        }
        this.easySave(this.solutionNumbers, "solutionNumbers");
    }

    public void makeFlowersToPollen(Transform PollenTransform, string FlowerName)
    {
        // A flower name missing from the dictionary throws KeyNotFoundException here.
        int flowerIndex = this.FlowerNameToIndexValue.Value[FlowerName];
        int bunchIndex = this.solutionNumbers[flowerIndex] - 1;
        GameObject flowers = Instantiate(this.manyFlowers[bunchIndex]);
        Flowers flowerInfo = flowers.GetComponent<Flowers>();
        flowers.transform.parent = PollenTransform;
        flowers.transform.localPosition = new Vector3(0f, 0f, 0f);
        flowerInfo.SetFlowerInfos(this.flowerSpirteDatas[flowerIndex].sprites);
        flowers.SetActive(true);
    }

    public void makeFlowersToPollenMuteSound(Transform PollenTransform, string FlowerName)
    {
        int flowerIndex = this.FlowerNameToIndexValue.Value[FlowerName];
        int bunchIndex = this.solutionNumbers[flowerIndex] - 1;
        GameObject flowers = Instantiate(this.manyFlowers[bunchIndex]);
        Flowers flowerInfo = flowers.GetComponent<Flowers>();
        flowers.transform.parent = PollenTransform;
        flowers.transform.localPosition = new Vector3(0f, 0f, 0f);
        flowerInfo.SetFlowerInfosWithOutSound(this.flowerSpirteDatas[flowerIndex].sprites);
        flowers.SetActive(true);
    }

    /// <summary>
    /// Sets the object's tag to Untagged for the given number of seconds so tag-based checks skip
    /// it, then restores the saved tag.
    /// </summary>
    private IEnumerator LockEvent(GameObject toLockObj, float Time)
    {
        string originTag = toLockObj.tag;
        toLockObj.tag = "Untagged";
        yield return new WaitForSeconds(Time);
        toLockObj.tag = originTag;
        yield break;
    }
}
