// Stand-in for the sprite-mask component the project used (global namespace, as DirToMask names it
// without a using; it has a size, which Trail grows to reveal a trail). Nothing is drawn.
using UnityEngine;

public class SpriteMask : Renderer
{
    // The masked area's size in world units.
    public Vector2 size { get; set; }
}
