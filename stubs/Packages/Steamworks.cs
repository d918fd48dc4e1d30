// Plain stand-in for the Steam store (Steamworks.NET and its SteamManager): not initialized, and only a
// test's own call (internal, seen by the test assembly) can initialize it. Achievements live in memory;
// nothing leaves the machine.
using System.Collections.Generic;

public class SteamManager : UnityEngine.MonoBehaviour
{
    public static bool Initialized { get; private set; }
    /// <summary>For tests only.</summary>
    internal static void SetInitializedForTest(bool value) => Initialized = value;
}

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly HashSet<string> achieved = new HashSet<string>();
        /// <summary>(host) How many times StoreStats was called.</summary>
        public static int storeCalls { get; private set; }
        public static bool GetAchievement(string name, out bool isAchieved) { isAchieved = SteamManager.Initialized && achieved.Contains(name); return SteamManager.Initialized; }
        public static bool SetAchievement(string name) { if (!SteamManager.Initialized) return false; achieved.Add(name); return true; }
        public static bool StoreStats() { if (!SteamManager.Initialized) return false; storeCalls++; return true; }
        internal static void ResetForTest() { achieved.Clear(); storeCalls = 0; }
    }
}
