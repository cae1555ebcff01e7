// Small replacement of KEngine's resource module and loaders: every loader reads its resource through
// UnityEngine.Resources (the path the game passes, its extension dropped, e.g. "Prefab/Boot.prefab" ->
// "Prefab/Boot") and calls back on a later frame of the player loop, or at once for a path loaded before (as
// KEngine's loader cache hands out a finished loader; a pending load's later callers are called back after it,
// in order). No asset bundles ship.
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace KEngine
{
    public class KResourceModule : MonoBehaviour
    {
        static KResourceModule instance;

        /// <summary>The object that runs the loads' coroutines; it is made on first use and kept across scenes.</summary>
        public static KResourceModule Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("KResourceModule");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<KResourceModule>();
                }
                return instance;
            }
        }

        /// <summary>Nothing is cached here, so there is nothing to free.</summary>
        public static void Collect() { }

        public static AbstractResourceLoader LoadBundle(string path) { return AssetBundleLoader.Load(path, null); }

        internal static string ResourcePath(string path)
        {
            path = path.Replace('\\', '/');
            int dot = path.LastIndexOf('.');
            return dot > path.LastIndexOf('/') ? path.Substring(0, dot) : path;
        }
    }

    public abstract class AbstractResourceLoader
    {
        public bool IsCompleted { get; private set; }
        public bool IsSuccess { get; private set; }

        /// <summary>The loaded asset is not held by the loader.</summary>
        public void Release() { }

        static readonly System.Collections.Generic.HashSet<(Type, string)> loaded = new System.Collections.Generic.HashSet<(Type, string)>();
        static readonly System.Collections.Generic.Dictionary<(Type, string), Action> loading = new System.Collections.Generic.Dictionary<(Type, string), Action>();

        /// <summary>Loads on the next frame (at once when the path was loaded before; a request for a path still
        /// loading finishes after it, in the order asked) and calls back with (found, asset); Resources logs a missing one.</summary>
        protected void Start<T>(string path, Action<bool, T> callback, Func<T, T> onLoaded = null) where T : Object
        {
            var key = (typeof(T), path);
            Action finish = () => Finish(path, callback, onLoaded);
            if (loaded.Contains(key)) finish();
            else if (loading.ContainsKey(key)) loading[key] += finish;
            else
            {
                loading[key] = finish;
                KResourceModule.Instance.StartCoroutine(Run(key));
            }
        }

        static IEnumerator Run((Type, string) key)
        {
            yield return null;
            Action finish = loading[key];
            loading.Remove(key);
            loaded.Add(key);
            finish();
        }

        void Finish<T>(string path, Action<bool, T> callback, Func<T, T> onLoaded) where T : Object
        {
            T asset = Resources.Load<T>(KResourceModule.ResourcePath(path));
            if (asset != null && onLoaded != null) asset = onLoaded(asset);
            IsSuccess = asset != null;
            IsCompleted = true;
            if (callback != null) callback(IsSuccess, asset);
        }
    }

    /// <summary>Loads a prefab and hands out a new instance of it.</summary>
    public class InstanceAssetLoader : AbstractResourceLoader
    {
        public static InstanceAssetLoader Load(string path, Action<bool, Object> callback)
        {
            var loader = new InstanceAssetLoader();
            loader.Start<GameObject>(path, (ok, go) => callback?.Invoke(ok, go), go => Object.Instantiate(go));
            return loader;
        }
    }

    public class AssetFileLoader : AbstractResourceLoader
    {
        /// <summary>Loads go through the resources, never through the editor's asset database.</summary>
        public static bool IsEditorLoadAsset { get { return false; } }
    }

    /// <summary>A loader of one kind of asset: Load starts it and calls back with the asset.</summary>
    public class AssetLoader<TLoader, TAsset> : AbstractResourceLoader
        where TLoader : AssetLoader<TLoader, TAsset>, new() where TAsset : Object
    {
        public static TLoader Load(string path, Action<bool, TAsset> callback)
        {
            var loader = new TLoader();
            loader.Start(path, callback);
            return loader;
        }
    }

    /// <summary>No bundles ship: the bundle path is read as a resource path.</summary>
    public class AssetBundleLoader : AssetLoader<AssetBundleLoader, Object> { }

    public class SpriteLoader : AssetLoader<SpriteLoader, Texture2D> { }

    public class AtlasLoader : AssetLoader<AtlasLoader, UnityEngine.U2D.SpriteAtlas> { }

    public class AudioLoader : AssetLoader<AudioLoader, AudioClip> { }

    public class MaterialLoader : AssetLoader<MaterialLoader, Material> { }
}
