// Stand-in for the Unity engine's rendering assets (UnityEngine.Sprite, Material, Texture,
// RenderTexture, Font, RuntimeAnimatorController): plain named objects holding what the scripts read.
// Nothing is drawn. The host makes placeholders with Sprite.Create and Material.Create.

namespace UnityEngine
{
    public class Sprite : Object
    {
        public float pixelsPerUnit { get; private set; }

        private Sprite()
        {
        }

        // Host-only: a blank placeholder sprite (100 pixels per unit unless given).
        public static Sprite Create(string name, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            sprite.name = name;
            sprite.pixelsPerUnit = pixelsPerUnit;
            return sprite;
        }
    }

    public class Material : Object
    {
        public Material(Material source)
        {
            name = source.name;
        }

        private Material()
        {
        }

        // Host-only: a placeholder material of that name.
        public static Material Create(string name)
        {
            Material material = new Material();
            material.name = name;
            return material;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class RenderTexture : Texture
    {
        public int depth { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }

    public class Font : Object
    {
        public Material material { get; set; }

        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        // Host-only: a controller asset of that name (its states are not modelled).
        public RuntimeAnimatorController(string name)
        {
            this.name = name;
        }
    }
}
