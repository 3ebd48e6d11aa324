/*
 * Keeps two persisted countdowns, farm items from 6 and grown flowers from 4. Each call lowers
 * one, saves it, and writes its completion flag under the configured name once the count reaches
 * 0.
 */
using UnityEngine;

public class ForestBase : SLobject
{
    private int getFarmItemCount = 6;
    [SerializeField]
    private string saveItemFarmCompleteName = "getAllFarmItems";

    private int flowerGrowCount = 4;
    [SerializeField]
    private string saveFlowerCompleteName = "growAllFlowers";

    private void Start()
    {
        // Loaded values replace the defaults when saved counts exist.
        this.easyLoad(ref getFarmItemCount, "getFarmItemCount");
        this.easyLoad(ref flowerGrowCount, "flowerGrowCount");
    }

    public void SetCheckItem()
    {
        // The decrement happens before the save, so the stored value is the new count.
        this.easySave(getFarmItemCount -= 1, "getFarmItemCount");
        CheckGetAll();
    }
    private void CheckGetAll()
    {
        // Because this tests for exactly 0, the flag is written only on the call that reaches
        // zero. Further calls go negative and write nothing.
        if (getFarmItemCount == 0)
        {
            this.easySave(true, saveItemFarmCompleteName);
        }
    }

    public void SetFlowerCountDown()
    {
        this.easySave(flowerGrowCount -= 1, "flowerGrowCount");
       CheckFlowerFarmCount();
    }
    private void CheckFlowerFarmCount()
    {
        if (flowerGrowCount == 0)
        {
            this.easySave(true, saveFlowerCompleteName);
        }
    }
}
