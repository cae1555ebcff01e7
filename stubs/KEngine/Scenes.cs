// Small replacement of KEngine's scene loader: loads through the engine's SceneManager on the player loop.
using System;
using System.Collections;
using UnityEngine.SceneManagement;

namespace KEngine
{
    public enum LoaderMode { Async, Sync }

    /// <summary>
    /// Loads a scene ("Scene/MainCity.unity" -> "MainCity") through the engine's SceneManager. With
    /// activeWhenFinish false the scene is ready at once (no scene file to read), the callback runs, and
    /// the load that replaces the current scene waits for activeScene().
    /// </summary>
    public class SceneLoader
    {
        public bool activeWhenFinish = true;
        bool activate;

        public static SceneLoader Load(string path, Action<bool> callback, LoaderMode mode)
        {
            var loader = new SceneLoader();
            KResourceModule.Instance.StartCoroutine(loader.Run(System.IO.Path.GetFileNameWithoutExtension(path), callback, mode));
            return loader;
        }

        public void activeScene() { activate = true; }

        IEnumerator Run(string scene, Action<bool> callback, LoaderMode mode)
        {
            yield return null; // the caller sets activeWhenFinish after Load returns
            bool waitForActivation = !activeWhenFinish;
            if (waitForActivation)
            {
                if (callback != null) callback(true);
                while (!activate) yield return null;
            }
            if (mode == LoaderMode.Sync) SceneManager.LoadScene(scene);
            else yield return SceneManager.LoadSceneAsync(scene);
            if (!waitForActivation && callback != null) callback(true);
        }
    }
}
