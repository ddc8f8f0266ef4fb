// Stand-in for Unity's Application, QualitySettings, SystemInfo and Screen: paths, quit, settings kept as set; the resolution
// is kept in the player preferences between runs.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Paths, quitting and settings: the data path comes from a set value, an environment variable
    /// or the home folder, and the folder is created when the path is read; unlike Unity, Quit only
    /// sets QuitRequested and OpenURL only logs.
    /// </summary>
    public static class Application
    {
        private static string _persistentDataPath;

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static string persistentDataPath
        {
            get
            {
                var path = _persistentDataPath ?? Environment.GetEnvironmentVariable("BRAVATOR_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Bravator");
                Directory.CreateDirectory(path);
                return path;
            }
            set
            {
                _persistentDataPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static bool QuitRequested { get; internal set; }

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;

        private static int _level = 3;

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            _level = index;
        }
    }

    public static class SystemInfo
    {
        public static string graphicsDeviceVendor
        {
            // A fixed string, unlike Unity, which reports the vendor of the graphics card in use.
            get { return "None"; }
        }

        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
    }

    // The player keeps the last resolution set in its preferences and starts at it.
    public static class Screen
    {
        private const string WidthKey = "Screenmanager Resolution Width";
        private const string HeightKey = "Screenmanager Resolution Height";

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
            PlayerPrefs.SetInt(WidthKey, width);
            PlayerPrefs.SetInt(HeightKey, height);
        }

        internal static void Reset()
        {
            width = PlayerPrefs.GetInt(WidthKey, 1920);
            height = PlayerPrefs.GetInt(HeightKey, 1080);
        }
    }
}
