/*
 * Closes the generic fiValue over a FourDir-to-Sprite dictionary as a named serializable type.
 */
using System;
using System.Collections.Generic;
using FullInspector;

[Serializable]
public class DirToSprite : fiValue<Dictionary<FourDir, UnityEngine.Sprite>> { }
