// Plain stand-in for the Maestro MIDI Player Tool Kit: a built-in song list (names only: the songs are
// assets) and an external player that reads MIDI bytes through the NAudio.Midi package. No sound is made;
// what plays stays readable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace MPTK.NAudio.Midi { internal static class Marker { } }

namespace MidiPlayerTK
{
    /// <summary>The built-in song names (placeholders for the song assets).</summary>
    public class MidiPlayerGlobal : MonoBehaviour
    {
        public static List<string> MPTK_ListMidi = new List<string> { "Song 1", "Song 2", "Song 3", "Song 4", "Song 5" };
    }

    public class MidiPlayer : MonoBehaviour
    {
        public float MPTK_Volume = 0.5f;
        public int MPTK_Transpose;
        public float MPTK_Speed = 1f;
        public bool MPTK_IsPlaying { get; protected set; }
        public virtual void MPTK_Stop() => MPTK_IsPlaying = false;
    }

    /// <summary>Plays the built-in songs by index; Next and Previous wrap over the list.</summary>
    public class MidiFilePlayer : MidiPlayer
    {
        public int MPTK_MidiIndex;
        public string MPTK_MidiName => MidiPlayerGlobal.MPTK_ListMidi.Count > 0 ? MidiPlayerGlobal.MPTK_ListMidi[MPTK_MidiIndex] : "";
        public void MPTK_Play(int index)
        {
            int n = MidiPlayerGlobal.MPTK_ListMidi.Count;
            if (index < 0 || index >= n) { Debug.LogWarning("MidiFilePlayer: no song at index " + index); return; }
            MPTK_MidiIndex = index;
            MPTK_IsPlaying = true;
        }
        public void MPTK_Play() => MPTK_Play(MPTK_MidiIndex);
        public void MPTK_Next() { int n = MidiPlayerGlobal.MPTK_ListMidi.Count; if (n > 0) MPTK_Play((MPTK_MidiIndex + 1) % n); }
        public void MPTK_Previous() { int n = MidiPlayerGlobal.MPTK_ListMidi.Count; if (n > 0) MPTK_Play((MPTK_MidiIndex - 1 + n) % n); }
    }

    /// <summary>Reads a MIDI file's bytes with NAudio.Midi (bad bytes throw) and "plays" it.</summary>
    public class MidiExternalPlayer : MidiPlayer
    {
        /// <summary>(host) The file last played: its tracks and note count.</summary>
        public int MPTK_TrackCount { get; private set; }
        public int MPTK_NoteCount { get; private set; }
        public void MPTK_Play(byte[] data)
        {
            var file = new global::NAudio.Midi.MidiFile(new MemoryStream(data), false);
            MPTK_TrackCount = file.Tracks;
            MPTK_NoteCount = Enumerable.Range(0, file.Tracks).Sum(t => file.Events[t].Count(e => e is global::NAudio.Midi.NoteOnEvent n && n.Velocity > 0));
            MPTK_IsPlaying = true;
        }
    }
}
