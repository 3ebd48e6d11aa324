using UnityEngine;

/// <summary>
/// The renderers of one trail.
/// </summary>
[System.Serializable]
public class Renders
{
    public SpriteRenderer[] myRenderers;
}
