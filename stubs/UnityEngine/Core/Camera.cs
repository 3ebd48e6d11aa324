// Stand-in for UnityEngine.Camera and Screen (Unity engine): an orthographic camera mapping screen
// pixels to the world. Render draws nothing (the renderer is not rebuilt); it only counts.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth = Screen.width;
        public int pixelHeight = Screen.height;
        public RenderTexture targetTexture;
        public int renderCount;

        /// <summary>The enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize / (pixelHeight / 2f);
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - pixelWidth / 2f) * unit, cam.y + (position.y - pixelHeight / 2f) * unit, cam.z + position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public void Render()
        {
            renderCount++;
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }
}
