/*
 * Closes the generic fiValue over a FourDir-to-SpriteMask dictionary as a named serializable type.
 */
using System;
using System.Collections.Generic;
using FullInspector;

[Serializable]
public class DirToMask : fiValue<Dictionary<FourDir,SpriteMask>> { }
