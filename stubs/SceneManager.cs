// Stand-in for the Unity engine (not Unity's code): scene loading. Scene files are not read; the
// host registers a builder for each scene name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>
        /// At the end of the frame every object not kept by DontDestroyOnLoad goes and the scene is built.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            EngineLoop.pendingScene = sceneName;
        }

        /// <summary>
        /// For the host.
        /// </summary>
        public static void Register(string sceneName, Action builder)
        {
            builders[sceneName] = builder;
        }

        internal static void Build(string sceneName)
        {
            if (builders.TryGetValue(sceneName, out Action builder))
            {
                builder();
            }
            else
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded: it is not registered.");
            }
        }
    }
}
