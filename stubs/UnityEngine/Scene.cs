// Stand-in for the Unity engine's scene management: no scene files exist. Loading a scene destroys
// the root objects not kept by DontDestroyOnLoad, at the start of the next frame, and then reports
// the scene as the loaded, active one; sceneLoaded is where the host makes the scene's objects.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded { get { return name != null; } }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Scene active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            PlayerLoop.NextFrame(() =>
            {
                foreach (var go in GameObject.AllLive())
                    if (go.transform.parent == null && !go._keepOnLoad) go.DestroyNow();
                active = new Scene { name = sceneName };
                sceneLoaded?.Invoke(active, LoadSceneMode.Single);
                op.Complete();
            });
            return op;
        }

        internal static void Forget() { active = new Scene(); sceneLoaded = null; }
    }
}

// Imported by the code but with nothing used from them: a type makes the namespace exist.
namespace UnityEngine.Sprites { static class Unused { } }
namespace UnityEngine.Internal { static class Unused { } }
