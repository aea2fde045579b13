// Stand-in for Unity's engine: scenes, built in code by the builders registered with Host.Register.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        internal Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;
        static string requested;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        // Within a frame the load is done at its end; outside a frame at once.
        public static void LoadScene(string sceneName)
        {
            if (World.inFrame) requested = sceneName;
            else LoadNow(sceneName);
        }

        internal static void LoadRequested()
        {
            string name = requested;
            requested = null;
            if (name != null) LoadNow(name);
        }

        // Destroys the roots not kept by DontDestroyOnLoad, runs the builder without messages,
        // then Awake / OnEnable of what it made, then activeSceneChanged.
        internal static void LoadNow(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (Transform root in World.roots.ToArray())
                if (!root.gameObject.keep) World.DestroyNow(root.gameObject);
            Scene previous = active;
            active = new Scene(sceneName);
            World.building = true;
            try { build(); }
            finally { World.building = false; }
            World.RefreshAll();
            activeSceneChanged?.Invoke(previous, active);
            World.FlushDestroys();
        }

        internal static void Reset()
        {
            active = default(Scene);
            requested = null;
            activeSceneChanged = null;
        }
    }
}
