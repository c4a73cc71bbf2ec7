// Stand-in for Unity's Application, Screen, SystemInfo and Cursor: the device as the env settings describe it (headless engine stand-in).
using System;

namespace UnityEngine
{
    public static class Application
    {
        static SystemLanguage? language;

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }

        /// <summary>
        /// From env UNITY_SYSTEM_LANGUAGE, a SystemLanguage name; English when unset or unknown.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                if (language == null)
                {
                    SystemLanguage parsed;
                    language = Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE"), true, out parsed) ? parsed : SystemLanguage.English;
                }
                return language.Value;
            }
        }

        /// <summary>
        /// Only logs the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>
        /// Logs and sets a flag that stops EngineLoop.Run, where Unity closes the player.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Quit");
            EngineLoop.QuitRequested = true;
        }
    }

    public static class Screen
    {
        static int screenWidth;
        static int screenHeight;

        /// <summary>
        /// From env UNITY_SCREEN, WIDTHxHEIGHT; 2048x1536 when unset.
        /// </summary>
        static void Read()
        {
            if (screenWidth > 0) return;
            string[] size = (Environment.GetEnvironmentVariable("UNITY_SCREEN") ?? string.Empty).ToLowerInvariant().Split('x');
            if (size.Length != 2 || !int.TryParse(size[0], out screenWidth) || !int.TryParse(size[1], out screenHeight) || screenWidth <= 0 || screenHeight <= 0)
            {
                screenWidth = 2048;
                screenHeight = 1536;
            }
        }

        public static int width { get { Read(); return screenWidth; } }
        public static int height { get { Read(); return screenHeight; } }

        /// <summary>
        /// The size takes effect at once and fullscreen is ignored; Unity applies a resolution
        /// change when the current frame finishes.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            screenWidth = width;
            screenHeight = height;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Headless Device"; } }
        public static string operatingSystem { get { return "Android OS (headless stand-in)"; } }
        public static OperatingSystemFamily operatingSystemFamily { get { return OperatingSystemFamily.Other; } }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
