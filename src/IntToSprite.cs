using System;
using System.Collections.Generic;
using FullInspector;

/// <summary>
/// Serializable wrapper so Full Inspector can edit an int-to-Sprite dictionary.
/// </summary>
[Serializable]
public class IntToSprite : fiValue<Dictionary<int, UnityEngine.Sprite>> { }
