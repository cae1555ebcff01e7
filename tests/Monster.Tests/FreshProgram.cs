using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace Monster.Tests
{
    /// <summary>
    /// Runs a static test body in a fresh copy of the program (the game, the stand-ins, the example), as a new
    /// process of the game would start: the game keeps its state in statics (singletons, models, event tables)
    /// that a run of the start path leaves behind.
    /// </summary>
    public static class FreshProgram
    {
        static readonly string[] ProgramAssemblies = { "Monster", "Stubs", "GameServer", "Example", "Monster.Tests", "LitJSON", "zxing" };

        public static void Run(Action body)
        {
            Assembly tests = new Fresh().LoadFromAssemblyName(typeof(FreshProgram).Assembly.GetName());
            MethodInfo method = tests.GetType(body.Method.DeclaringType.FullName)
                .GetMethod(body.Method.Name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            try
            {
                method.Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        class Fresh : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                return ProgramAssemblies.Contains(name.Name)
                    ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"))
                    : null;
            }
        }
    }
}
