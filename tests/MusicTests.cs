using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MusicTests : Scene
{
    /// <summary>A one-track MIDI file with the given notes.</summary>
    static byte[] Midi(params byte[] notes)
    {
        var ev = new System.Collections.Generic.List<byte>();
        foreach (var n in notes) ev.AddRange(new byte[] { 0, 0x90, n, 80, 0x81, 0x70, 0x80, n, 0 });
        ev.AddRange(new byte[] { 0, 0xFF, 0x2F, 0 });
        var file = new System.Collections.Generic.List<byte> { (byte)'M', (byte)'T', (byte)'h', (byte)'d', 0, 0, 0, 6, 0, 0, 0, 1, 1, 0xE0, (byte)'M', (byte)'T', (byte)'r', (byte)'k', 0, 0, 0, (byte)ev.Count };
        file.AddRange(ev);
        return file.ToArray();
    }

    [Fact]
    public void J20_Music()
    {
        string midi = Path.Combine(folder, "Midi");
        File.WriteAllBytes(Path.Combine(midi, "Alpha.mid"), Midi(60, 62, 64));
        File.WriteAllBytes(Path.Combine(midi, "Beta.mid"), Midi(67));
        File.WriteAllBytes(Path.Combine(midi, "Broken.mid"), new byte[] { 1, 2, 3 });
        Boot();
        var loader = L.midiLoader;
        Assert.Equal(new[] { "Alpha.mid", "Beta.mid", "Broken.mid" }, loader.cleanNames.OrderBy(n => n));   // names without the path
        int alpha = loader.cleanNames.IndexOf("Alpha.mid"), broken = loader.cleanNames.IndexOf("Broken.mid");
        var title = new GameObject("Title").AddComponent<MusicTitleScript>();
        title.musicText = new GameObject("Title Text").AddComponent<TMPro.TextMeshProUGUI>();
        var dropdown = new GameObject("Dropdown");
        var dd = dropdown.AddComponent<TMPro.TMP_Dropdown>();
        var ddScript = dropdown.AddComponent<UIMIDIDropdown>();
        var toggleObj = new GameObject("Custom Toggle");
        var toggle = toggleObj.AddComponent<UnityEngine.UI.Toggle>();
        toggleObj.AddComponent<UI_CustomMIDIToggle>();
        Engine.RunFrames(1);
        Assert.Equal(loader.cleanNames, dd.options.Select(o => o.text));
        Assert.True(toggle.interactable);

        L.builtInPlayer.MPTK_Play(2);
        loader.PlayMidi(alpha);
        Assert.False(L.builtInPlayer.MPTK_IsPlaying);              // the built-in player stops first
        Assert.True(L.externalPlayer.MPTK_IsPlaying);
        Assert.Equal(3, L.externalPlayer.MPTK_NoteCount);
        Assert.Equal("Alpha.mid", gm.currentSongName);
        Assert.Equal("EXT_Trigger", L.songTitleFsm.events.Last());
        title.DisplayName();
        Assert.Equal("Now Playing: Alpha.mid", title.musicText.text);
        title.ClearName();
        Assert.Equal("Now Playing: ", title.musicText.text);

        loader.PlayMidi(7);                                        // out of range plays 0
        Assert.Equal(loader.cleanNames[0], gm.currentSongName);
        loader.PlayMidi(broken);                                   // a bad file is logged, the name still shown
        Assert.Contains(Debug.logs, l => l.type == LogType.Error);
        Assert.Equal("Broken.mid", gm.currentSongName);

        gm.customMIDI = true;                                      // +/- step the folder songs with wrap
        loader.currentIndex = 2;
        Press(KeyCode.Plus);
        Assert.Equal(0, loader.currentIndex);
        Press(KeyCode.Minus);
        Assert.Equal(2, loader.currentIndex);
        Assert.Equal(loader.cleanNames[2], gm.currentSongName);
        gm.customMIDI = false;                                     // else the built-in list
        L.builtInPlayer.MPTK_Play(0);
        Press(KeyCode.Minus);
        Assert.Equal(MidiPlayerTK.MidiPlayerGlobal.MPTK_ListMidi.Count - 1, L.builtInPlayer.MPTK_MidiIndex);
        Press(KeyCode.Plus);
        Assert.Equal(0, L.builtInPlayer.MPTK_MidiIndex);

        loader.PlayMidi(alpha);
        loader.PlayBuiltIn(1);                                     // the folder player stops
        Assert.False(L.externalPlayer.MPTK_IsPlaying);
        Assert.Equal(1, L.builtInPlayer.MPTK_MidiIndex);
        ddScript.PlayMIDI(alpha);
        Assert.True(L.externalPlayer.MPTK_IsPlaying);
        Assert.Equal(alpha, loader.currentIndex);

        var pitch = new GameObject("Pitch").AddComponent<MIDIPitchScript>();
        pitch.player = L.builtInPlayer;
        pitch.volume = 0.3f; pitch.pitch = -2; pitch.speed = 1.5f;
        Engine.RunFrames(1);
        Assert.Equal((0.3f, -2, 1.5f), (L.builtInPlayer.MPTK_Volume, L.builtInPlayer.MPTK_Transpose, L.builtInPlayer.MPTK_Speed));
        L.audio.StopMusic();
        Assert.False(L.externalPlayer.MPTK_IsPlaying || L.builtInPlayer.MPTK_IsPlaying);

        string bin = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/bin"));
        string path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
        try { L.menu.OpenMIDIDirectory(); }                        // the file manager is started
        finally { Environment.SetEnvironmentVariable("PATH", path); }
    }

    [Fact]
    public void An_empty_MIDI_folder_keeps_custom_music_off()
    {
        Boot();
        Assert.Equal(new[] { "" }, L.midiLoader.fileNames);
        Assert.Equal(new[] { "MIDI Folder Empty!" }, L.midiLoader.cleanNames);
        var toggleObj = new GameObject("Custom Toggle");
        var toggle = toggleObj.AddComponent<UnityEngine.UI.Toggle>();
        toggleObj.AddComponent<UI_CustomMIDIToggle>();
        gm.customMIDI = true;
        Engine.RunFrames(2);
        Assert.False(toggle.interactable);
        Assert.False(gm.customMIDI);
        L.midiLoader.PlayMidi(0);                                  // the placeholder: logged, name shown
        Assert.Equal("MIDI Folder Empty!", gm.currentSongName);
    }
}
