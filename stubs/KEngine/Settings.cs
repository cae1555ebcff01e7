// Small replacement of KEngine's settings module: SettingModule reads a table file from the resource root
// (UnityEngine.Resources.Root) into a TableML.TableFile.
using System.IO;
using TableML;

namespace KEngine.Modules
{
    public interface IReloadableSettings
    {
        void ReloadAll();
        int Count { get; }
    }

    public static class SettingModule
    {
        /// <summary>Reads &lt;resource root&gt;/&lt;path&gt;; a missing file is logged (as an error when logError) and reads as an empty table.</summary>
        public static TableFile Get(string path, bool logError = true)
        {
            string file = Path.Combine(UnityEngine.Resources.Root, path);
            if (File.Exists(file)) return TableFile.LoadFromString(File.ReadAllText(file));
            if (logError) Log.Error("Settings file not found: {0}", file);
            else Log.Warning("Settings file not found: {0}", file);
            return TableFile.LoadFromString();
        }
    }
}
