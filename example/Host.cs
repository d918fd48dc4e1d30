// The host's part in the start: holds keys for a number of frames, does what the scene's missing
// PlayMaker graphs would do, and reports what changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Host
{
    readonly Level level;
    int startEvents, menuEvents;
    bool booted;

    public Host(Level level) { this.level = level; }

    /// <summary>Runs frames; after each, does what the graphs would (the start trigger's EXT_Trigger starts the run).</summary>
    public void Step(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            if (!booted)
            {
                booted = true;
                // The intro area's trigger loads the save when the game boots.
                level.introArea.LoadData();
            }
            var events = level.startFsm.events;
            for (; startEvents < events.Count; startEvents++)
                if (events[startEvents] == "EXT_Trigger") level.startScript.StartTrigger();
            // The pause menu's graph: Cancel, pressed after the menu opened, closes it and unpauses.
            bool opened = level.menuFsm.events.Count > menuEvents;
            menuEvents = level.menuFsm.events.Count;
            if (!opened && level.pm._isPaused && level.gm.characterActions.Cancel.WasPressed)
            {
                level.menu.MenuClose();
                level.menu.Unpause();
                menuEvents = level.menuFsm.events.Count;
            }
        }
    }

    static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
    {
        ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow, ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow,
        ["shift"] = KeyCode.LeftShift, ["alt"] = KeyCode.LeftAlt, ["esc"] = KeyCode.Escape, ["enter"] = KeyCode.Return,
        ["lmb"] = KeyCode.Mouse0, ["rmb"] = KeyCode.Mouse1, ["+"] = KeyCode.Plus, ["plus"] = KeyCode.Plus, ["-"] = KeyCode.Minus, ["minus"] = KeyCode.Minus,
    };

    /// <summary>
    /// Runs one typed line: "W 30" holds W for 30 frames, "W+Space 2" holds both, "wait 50" holds
    /// nothing, "mouse X Y N" moves the mouse for N frames; "quit" ends. Returns the report, or null.
    /// </summary>
    public string Run(string line)
    {
        var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return "";
        if (parts[0] == "quit") return null;
        var before = Snapshot();
        try
        {
            if (parts[0] == "mouse")
            {
                Input.SetAxis("Mouse X", float.Parse(parts[1], CultureInfo.InvariantCulture));
                Input.SetAxis("Mouse Y", float.Parse(parts[2], CultureInfo.InvariantCulture));
                Step(parts.Length > 3 ? int.Parse(parts[3]) : 1);
                Input.SetAxis("Mouse X", 0); Input.SetAxis("Mouse Y", 0);
            }
            else
            {
                int frames = parts.Length > 1 ? int.Parse(parts[1]) : 1;
                var keys = parts[0] == "wait" ? new List<KeyCode>() : parts[0] == "+" ? new List<KeyCode> { KeyCode.Plus } : parts[0].Split('+').Select(Key).ToList();
                foreach (var k in keys) Input.SetKey(k, true);
                Step(frames);
                foreach (var k in keys) Input.SetKey(k, false);
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            return "? " + e.Message + " (try: W 30, W+Space 2, wait 50, mouse 1 0 10, quit)";
        }
        return Changes(before, Snapshot());
    }

    static KeyCode Key(string name)
    {
        if (names.TryGetValue(name, out var k)) return k;
        if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    Dictionary<string, string> Snapshot()
    {
        var gm = level.gm; var pm = level.pm;
        var p = level.player.transform.position;
        return new Dictionary<string, string>
        {
            ["position"] = string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", Round(p.x), Round(p.y), Round(p.z)),
            ["grounded"] = pm._isGrounded.ToString(),
            ["state"] = gm.gameState.ToString(),
            ["tries"] = gm.tries.ToString(),
            ["clock"] = string.IsNullOrEmpty(gm.currentTimeString) ? "00:00:00.00" : gm.currentTimeString,
            ["checkpoint"] = pm.checkpointIndex.ToString(),
            ["dead"] = pm._isDead.ToString(),
            ["paused"] = pm._isPaused.ToString(),
            ["song"] = level.builtInPlayer.MPTK_IsPlaying ? level.builtInPlayer.MPTK_MidiName
                : level.externalPlayer.MPTK_IsPlaying ? gm.currentSongName : "none",
        };
    }

    static float Round(float v) => Mathf.Abs(v) < 0.005f ? 0f : v;

    static string Changes(Dictionary<string, string> a, Dictionary<string, string> b)
    {
        var changed = b.Where(kv => a[kv.Key] != kv.Value).Select(kv => kv.Key + " " + kv.Value).ToList();
        return changed.Count == 0 ? "(no change)" : string.Join(", ", changed);
    }

    /// <summary>Every value the start reports.</summary>
    public string Report(bool all) => string.Join(", ", Snapshot().Select(kv => kv.Key + " " + kv.Value));
}
