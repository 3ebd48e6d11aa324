// Host-only members of the Unity engine stand-in: what the engine itself does around the game's
// scripts (loading scenes, running frames, the mouse, quitting). The example and the tests call
// these; the game's scripts never do.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Host
    {
        internal static event Action AfterUpdate;
        internal static event Action Resetting;

        internal static void RaiseAfterUpdate()
        {
            AfterUpdate?.Invoke();
        }

        /// <summary>Runs one frame: scene loads, Start, FixedUpdate and physics, mouse messages, Update, coroutines, end of frame.</summary>
        public static void Frame()
        {
            Engine.Frame();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Engine.Frame();
        }

        /// <summary>Runs frames until the condition holds or maxFrames have run; returns the condition.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) Engine.Frame();
            return condition();
        }

        /// <summary>A scene that SceneManager can load: build creates its objects (their Awake waits until it returns).</summary>
        public static void RegisterScene(string name, Action build)
        {
            Engine.scenes[name] = build;
        }

        /// <summary>Loads a registered scene now, as the engine does with the first scene.</summary>
        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
            Engine.Frame();
        }

        /// <summary>Creates objects in the active scene; Awake and OnEnable wait until build returns, so fields can be set first.</summary>
        public static void Build(Action build)
        {
            Engine.Build(build);
        }

        /// <summary>Makes the object a prefab: in no scene, never awakened, found or destroyed by loads.</summary>
        public static GameObject MakeAsset(GameObject prefab)
        {
            prefab.isAsset = true;
            foreach (Transform child in prefab.transform) MakeAsset(child.gameObject);
            return prefab;
        }

        /// <summary>Registers an asset for Resources.Load(path).</summary>
        public static void RegisterResource(string path, Object asset)
        {
            Resources.assets[path] = asset;
        }

        public static void PressMouse(Vector2 screenPosition)
        {
            Input.Press(screenPosition);
        }

        public static void MoveMouse(Vector2 screenPosition)
        {
            Input.mousePositionField = screenPosition;
        }

        public static void ReleaseMouse()
        {
            Input.Release();
        }

        /// <summary>Sends OnApplicationQuit to every live script.</summary>
        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit", null);
        }

        /// <summary>Sends OnApplicationPause(paused) to every live script.</summary>
        public static void Pause(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused);
        }

        /// <summary>Forgets every object, scene, resource, time and input (between tests).</summary>
        public static void Reset()
        {
            Engine.Clear();
            Resources.assets.Clear();
            Input.Clear();
            Physics2D.Clear();
            Resetting?.Invoke();
        }
    }
}
