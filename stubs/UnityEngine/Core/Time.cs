// Stand-in for UnityEngine.Time, Application and Resources (Unity engine). Time is simulated: each
// frame advances it by deltaTime, so runs repeat exactly.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static long frame;
        /// <summary>
        /// This is fixed for every frame in this stub; Unity measures the length of each frame.
        /// </summary>
        public static float deltaTime { get; } = 0.02f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get { return (int)frame; } }
        internal static double exact { get { return frame * (double)deltaTime; } }
        public static float time { get { return (float)exact; } }
        /// <summary>
        /// This is simulated time, the same value as time here; Unity reads the real clock for it.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)exact; } }
    }

    public static class Application
    {
        /// <summary>Where saves go: $UNITY_PERSISTENT_DATA_PATH, else a folder in the user's data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PuzzleGame");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            return assets.TryGetValue(path, out asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }
}
