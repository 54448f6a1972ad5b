// Stand-in for Steam's achievement service (Steamworks): achievements kept in this process, never sent.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamManager
    {
        /// <summary>Whether the stand-in Steam is up.</summary>
        public static bool Initialized { get; set; } = true;
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> unlocked = new HashSet<string>();

        /// <summary>How many times the stats were stored.</summary>
        public static int StoreCount { get; private set; }

        public static bool GetAchievement(string name, out bool achieved) { achieved = unlocked.Contains(name); return true; }
        public static bool SetAchievement(string name) { unlocked.Add(name); return true; }
        public static bool ClearAchievement(string name) { unlocked.Remove(name); return true; }
        public static bool StoreStats() { StoreCount++; return true; }

        internal static void Reset() { unlocked.Clear(); StoreCount = 0; SteamManager.Initialized = true; }
    }
}
