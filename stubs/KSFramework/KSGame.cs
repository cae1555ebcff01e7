// Small replacement of KSFramework's game object: KSGame starts the game (its modules' Init, then
// OnGameStart) as coroutines on the player loop; its Lua module has no script to run (none ships).
using System.Collections;
using System.Collections.Generic;
using KEngine;

namespace KSFramework
{
    public class KSGame : AppEngine
    {
        public static KSGame Instance { get; private set; }

        public LuaModule LuaModule { get; private set; }

        protected override void Awake()
        {
            Instance = this;
            base.Awake();
            StartCoroutine(StartGame());
        }

        protected override IList<IModuleInitable> CreateModules()
        {
            IList<IModuleInitable> modules = base.CreateModules();
            LuaModule = new LuaModule();
            modules.Add(LuaModule);
            return modules;
        }

        public virtual IEnumerator OnBeforeInit() { yield break; }

        public virtual IEnumerator OnGameStart() { yield break; }

        IEnumerator StartGame()
        {
            yield return OnBeforeInit();
            foreach (IModuleInitable module in Modules) yield return module.Init();
            yield return OnGameStart();
        }
    }

    public class LuaModule : IModuleInitable
    {
        public IEnumerator Init() { yield break; }

        /// <summary>No Lua script ships with this build and no C# reads a result: the call is logged and returns.</summary>
        public void CallScript(string scriptName)
        {
            Log.Warning("Lua script {0} is not there: not run", scriptName);
        }
    }
}

// The framework's protocol namespace: seven settings files import it and take nothing from it.
namespace KProtocol { class Namespace { } }
