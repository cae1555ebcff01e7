// Stand-in for the Unity engine: Application (the persistent data path in a folder of the run, the
// network always reachable), Screen, SystemInfo, Input (no touches, no mouse), Cursor and GUILayout.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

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

        /// <summary>The folder of the run (files the code writes beside its data stay out of the sources).</summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static bool isPlaying { get { return true; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>As in the editor, quitting is only noted: the host ends the run.</summary>
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        /// <summary>Stable across runs on one machine: a hash of the machine's name.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    /// <summary>The pointer: there is no device, so the host (or a test) sets where it is and which buttons are held.</summary>
    public static class Input
    {
        static readonly bool[] buttons = new bool[3];
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetMouseButton(int button) { return buttons[button]; }
        /// <summary>Not the engine's: the host presses or releases a mouse button.</summary>
        public static void SetMouseButton(int button, bool down) { buttons[button] = down; }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class GUILayout
    {
        public static void Label(string text) { }
    }
}
