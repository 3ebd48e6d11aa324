using UnityEngine;

/// <summary>
/// One step of GameManager.blankEXE: the colour shown and how long it stays.
/// </summary>
[System.Serializable]
public class blankValue
{
    public Color color;
    public float time;
}
