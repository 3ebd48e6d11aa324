// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes are built by the builders the host
// registers (Host.RegisterScene); a load keeps only DontDestroyOnLoad roots.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal static readonly Scene DontDestroy = new Scene { sceneName = "DontDestroyOnLoad" };
        string sceneName;

        internal Scene(string name)
        {
            sceneName = name;
        }

        public string name
        {
            get { return sceneName ?? ""; }
        }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene("");

        public static Scene GetActiveScene()
        {
            return active;
        }

        /// <summary>The loaded scenes: the active one only (this stand-in loads one at a time).</summary>
        public static Scene[] GetAllScenes()
        {
            return new[] { active };
        }

        /// <summary>Done at the start of the next frame, as Unity does.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!Engine.scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Engine.pendingLoads.Add(new AsyncOperation { sceneName = sceneName, framesLeft = 0 });
        }

        /// <summary>Loads over the next frames: progress climbs to 0.9, then the scene is built and isDone.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Engine.scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation { sceneName = sceneName };
            Engine.pendingLoads.Add(op);
            return op;
        }
    }
}
