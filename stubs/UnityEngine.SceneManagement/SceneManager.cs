// Stand-in for the Unity engine's scene manager (Unity can't be had here): the host registers a builder for each
// scene; LoadScene clears the scene (but what DontDestroyOnLoad keeps) and runs that builder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public GameObject[] GetRootGameObjects() => Lifecycle.objects.Where(o => o.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active = new Scene { name = "" };

        /// <summary>Stand-in host API: what building the named scene means.</summary>
        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            foreach (var root in active.GetRootGameObjects().Where(o => !o.keepOnLoad)) Object.Destroy(root);
            active = new Scene { name = sceneName };
            if (builders.TryGetValue(sceneName, out var build)) build();
            else Debug.Log("Scene '" + sceneName + "' is not in this build; the scene is left empty.");
        }
    }
}
