// Stand-in for UnityEngine.Application (legacy level loading, platform facts).
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Application
    {
        /// <summary>
        /// Settable here; Unity's is read-only and gives the running platform.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static int targetFrameRate { get; set; } = -1;

        // Where the game keeps its files.
        public static string persistentDataPath { get; set; } = System.Environment.CurrentDirectory;

        // Set when the game asked to quit; the host decides what to do with it (a test that made the game quit may clear it).
        public static bool QuitRequested { get; set; }

        public static void LoadLevel(string name) { SceneTable.Request(name, false); }

        public static void LoadLevelAdditive(string name) { SceneTable.Request(name, true); }

        public static AsyncOperation LoadLevelAsync(string name) { return SceneTable.Request(name, false); }

        // No browser here: the address is printed.
        public static void OpenURL(string url) { System.Console.WriteLine("OpenURL: " + url); }

        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            PlayerLoop.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }
}
