using UnityEngine;

/// <summary>
/// The sprites of one flower kind.
/// </summary>
[System.Serializable]
public class FlowerSpirteData
{
    public Sprite[] sprites;
}
