// Small replacement of KEngine's application object: AppEngine (the MonoBehaviour that builds the game's
// modules), IModuleInitable, the engine's config lookup, and the list shuffle of its tool extensions.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace KEngine
{
    /// <summary>A module started with the game: its Init runs as a coroutine on the player loop.</summary>
    public interface IModuleInitable
    {
        IEnumerator Init();
    }

    public enum KEngineDefaultConfigs { AssetBundleExt }

    public class AppEngine : MonoBehaviour
    {
        /// <summary>The modules built in Awake; the game's start runs their Init in this order.</summary>
        protected IList<IModuleInitable> Modules { get; private set; }

        protected virtual void Awake() { Modules = CreateModules(); }

        protected virtual IList<IModuleInitable> CreateModules() { return new List<IModuleInitable>(); }

        /// <summary>No asset bundles ship: resources load by path through UnityEngine.Resources.</summary>
        public static string GetConfig(KEngineDefaultConfigs key) { return ".bundle"; }
    }
}

// Namespaces the game imports and takes nothing from; a type makes them exist for the compiler.
namespace KEngine.Events { class Namespace { } }

namespace KEngine.Event { class Namespace { } }

public static class KEngineToolExtensions
{
    static readonly System.Random random = new System.Random();

    /// <summary>Shuffles the list in place (Fisher-Yates).</summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = random.Next(i + 1);
            T t = list[i]; list[i] = list[j]; list[j] = t;
        }
    }
}
