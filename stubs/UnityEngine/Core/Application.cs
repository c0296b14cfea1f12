// Stand-in for UnityEngine.Application, NetworkReachability, RuntimePlatform (Unity 4 engine API, Android):
// the data folder and reachability the host sets, scene loading through the host's scene builders, Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public sealed class Application
    {
        internal static string s_PersistentDataPath;
        internal static NetworkReachability s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        internal static string s_LoadedLevelName = "";
        internal static int s_LoadedLevel;

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    // Defaults to a folder under the system temp path, unlike Unity, which gives a
                    // per-application folder on the device.
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Fixed to Android, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return s_Reachability; } }
        public static int loadedLevel { get { return s_LoadedLevel; } }
        public static string loadedLevelName { get { return s_LoadedLevelName; } }
        public static bool isLoadingLevel { get { return Engine.s_LoadingLevel != null; } }

        public static void LoadLevel(string name) { Engine.RequestLevel(name, Engine.s_SceneNames.IndexOf(name)); }

        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Engine.s_SceneNames.Count)
            {
                Debug.LogError("Application.LoadLevel: scene index " + index + " is out of range.");
                return;
            }
            Engine.RequestLevel(Engine.s_SceneNames[index], index);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour l_Script in Engine.ActiveScripts())
            {
                Engine.Call(l_Script, "OnApplicationQuit", null, false);
            }
            // Only this flag is set here and no object is destroyed, unlike Unity, which ends the
            // application and destroys every object.
            Host.QuitRequested = true;
        }

        /// <summary>
        /// Only logs the URL, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }
}
