// Stand-in for the Unity engine's renderer components (UnityEngine.Renderer, SpriteRenderer,
// MeshRenderer, TextMesh) and the TextAnchor enum: they hold what the scripts set
// (sprite, colour, material, sorting order, text) for the scripts and tests to read back.
// There is no renderer: nothing is drawn.

using System;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public class Renderer : Component
    {
        private Material shared;
        // Not copied by Instantiate: a copy makes its own instance when it first reads material.
        [NonSerialized]
        private Material instance;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return shared; }
            set { shared = value; }
        }

        // As in Unity, reading material gives this renderer its own copy of the shared material
        // (once), so changing it does not touch other renderers.
        public Material material
        {
            get
            {
                if (shared != null && shared != instance)
                {
                    instance = new Material(shared);
                    instance.name = shared.name + " (Instance)";
                    shared = instance;
                }
                return shared;
            }
            set { shared = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class MeshRenderer : Renderer
    {
    }

    // A TextMesh needs a MeshRenderer on its object, as in Unity: its Awake adds one if missing.
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public Font font { get; set; }
        public int fontSize { get; set; }
        public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;

        void Awake()
        {
            if (GetComponent<Renderer>() == null)
            {
                gameObject.AddComponent<MeshRenderer>();
            }
        }
    }
}
