/*
 * Maps four seed item names to the flower objects at indices 0 to 3 and to color words. MyFlower
 * and SetFlowerPosition share the same name-to-index mapping. An unmatched name gives a newly
 * created empty GameObject rather than null. SeedColor reads the currently selected item and
 * returns an empty string for anything but the four seeds.
 */
using UnityEngine;

public class Pollens : MonoBehaviour
{
    public GameObject[] Flowers;

    public GameObject MyFlower(string Flower)
    {
        if (Flower == "빨간 씨앗")
        {
            return this.Flowers[0];
        }
        if (Flower == "주황 씨앗")
        {
            return this.Flowers[1];
        }
        if (Flower == "노란 씨앗")
        {
            return this.Flowers[2];
        }
        if (Flower == "초록 씨앗")
        {
            return this.Flowers[3];
        }
        // Any other name creates a new empty GameObject in the scene on each call.
        return new GameObject();
    }

    public void SetFlowerPosition(string Flower)
    {
        GameObject flower;
        if (Flower == "빨간 씨앗")
        {
            flower = this.Flowers[0];
        }
        else if (Flower == "주황 씨앗")
        {
            flower = this.Flowers[1];
        }
        else if (Flower == "노란 씨앗")
        {
            flower = this.Flowers[2];
        }
        else if (Flower == "초록 씨앗")
        {
            flower = this.Flowers[3];
        }
        else
        {
            flower = new GameObject();
        }
        // The chosen flower is reparented under this object and placed at its origin; for an
        // unmatched name, the new empty object is placed there instead.
        flower.transform.parent = transform;
        flower.SetActive(true);
        flower.transform.localPosition = new Vector3(0f, 0f, 0f);
    }

    public string SeedColor()
    {
        string itemName = ObjectManager.GetInstance.TargetItemName();
        if (itemName == "빨간 씨앗")
        {
            return "Red";
        }
        if (itemName == "주황 씨앗")
        {
            return "Orange";
        }
        if (itemName == "노란 씨앗")
        {
            return "Yellow";
        }
        if (itemName == "초록 씨앗")
        {
            return "Green";
        }
        return string.Empty;
    }
}
