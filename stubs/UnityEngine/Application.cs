// Stand-in for the Unity engine: Application, with the persistent data path in a folder of the run.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string persistent;

        public static string persistentDataPath
        {
            get
            {
                if (persistent == null)
                {
                    persistent = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                    Directory.CreateDirectory(persistent);
                }
                return persistent;
            }
        }
    }
}
