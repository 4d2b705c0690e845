// Stand-in for UnityEngine.SceneManagement: scenes are built in code by the start (it registers a
// builder per scene name); LoadScene opens one at the start of the next frame, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Tracks loaded scenes by integer handle, with one static active scene, and builds a scene by
    /// running its registered action; LoadScene and UnloadSceneAsync only queue work on
    /// Player.nextFrame.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        internal string sceneName;
        public string name => sceneName;
        public bool isLoaded { get { int h = handle; return SceneManager.loaded.Any(s => s.handle == h); } }
        public bool IsValid() => handle != 0;
        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return GameObject.all.Where(g => g && g.transform.parent == null && g.scene.handle == h).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        /// <summary>How each named scene is built; the start fills it. A scene with no builder opens empty.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<Scene> loaded = new List<Scene>();
        static int nextHandle = 1;
        static Scene active;
        internal static Scene dontDestroyScene = new Scene { handle = -1, sceneName = "DontDestroyOnLoad" };

        public static int sceneCount => loaded.Count;

        public static Scene GetActiveScene()
        {
            if (active.handle == 0) { active = new Scene { handle = nextHandle++, sceneName = "Untitled" }; loaded.Add(active); }
            return active;
        }
        public static Scene GetSceneAt(int index) => loaded[index];

        /// <summary>Builds the named scene now (the start uses this to open its first screen).</summary>
        public static Scene Open(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (Scene s in loaded.ToList()) Close(s);
                Player.FlushDestroy();
            }
            var scene = new Scene { handle = nextHandle++, sceneName = sceneName };
            loaded.Add(scene);
            Scene previous = active;
            active = scene;
            // A name with no builder still opens here as an empty scene, whereas Unity refuses,
            // with an error, to load a scene missing from the build settings.
            if (builders.TryGetValue(sceneName, out Action build)) build();
            else Debug.Log("Scene '" + sceneName + "' opened (the start builds no screen for it).");
            if (mode == LoadSceneMode.Additive && previous.isLoaded) active = previous;
            return scene;
        }

        static void Close(Scene scene)
        {
            foreach (GameObject g in scene.GetRootGameObjects()) Object.DestroyNow(g);
            loaded.Remove(scene);
            if (active == scene) active = loaded.FirstOrDefault();
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Player.nextFrame.Add(() => Open(sceneName, mode));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            Player.nextFrame.Add(() => { Close(scene); op.Complete(); });
            return op;
        }

        internal static void Reset() { loaded.Clear(); active = default; }
    }
}
