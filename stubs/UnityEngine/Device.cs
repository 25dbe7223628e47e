// Stand-in for Unity: QualitySettings, SystemInfo, Handheld, SleepTimeout and Social, the device-facing
// statics. The device is described by settings; vibration, movies and the platform's game center print a line.
using System;

namespace UnityEngine
{
    public sealed class QualitySettings
    {
        private static int level = 3;

        public static string[] names
        {
            get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; }
        }

        /// <summary>Keeps the level, clamped to the known names.</summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = Mathf.Clamp(index, 0, names.Length - 1);
        }

        public static void SetQualityLevel(int index)
        {
            SetQualityLevel(index, true);
        }

        public static int GetQualityLevel()
        {
            return level;
        }
    }

    public sealed class SystemInfo
    {
        /// <summary>Setting DEVICE_MODEL, "PC" by default.</summary>
        public static string deviceModel
        {
            get { return Engine.Setting("DEVICE_MODEL", "PC"); }
        }

        /// <summary>Setting SYSTEM_MEMORY_MB, in megabytes, 2048 by default.</summary>
        public static int systemMemorySize
        {
            get
            {
                int mb;
                return int.TryParse(Engine.Setting("SYSTEM_MEMORY_MB", "2048"), out mb) ? mb : 2048;
            }
        }
    }

    public sealed class Handheld
    {
        /// <summary>How many times Vibrate was called.</summary>
        public static int vibrateCount;

        /// <summary>Prints "Handheld.Vibrate" in place of buzzing the device.</summary>
        public static void Vibrate()
        {
            vibrateCount++;
            System.Console.WriteLine("Handheld.Vibrate");
        }

        /// <summary>Prints "Playing movie: PATH" in place of the movie and reports it played.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            System.Console.WriteLine("Playing movie: " + path);
            return true;
        }
    }

    /// <summary>The platform's social service (the game center); none is here.</summary>
    public static class Social
    {
        /// <summary>Prints "Social.ShowAchievementsUI" in place of opening the game center.</summary>
        public static void ShowAchievementsUI() { System.Console.WriteLine("Social.ShowAchievementsUI"); }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
