// Small replacement of KEngine's log: writes through UnityEngine.Debug.
namespace KEngine
{
    public static class Log
    {
        public static void Info(string format, params object[] args) { UnityEngine.Debug.Log(Format(format, args)); }
        public static void Warning(string format, params object[] args) { UnityEngine.Debug.LogWarning(Format(format, args)); }
        public static void Error(string format, params object[] args) { UnityEngine.Debug.LogError(Format(format, args)); }

        static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }
    }
}
