/*
 * Exercises MIDI music and the sound manager in a booted scene, advancing frames with Engine and
 * reading state from L, gm and the components the tests attach. The music test writes MIDI files
 * before Boot() and checks the loader's name lists right after it. It then checks the dropdown and
 * toggle UI, hand-off between the folder player and the built-in player, +/- stepping with wrap,
 * and the pitch script. The sound tests cover pooled local and positioned sources, ambience fades
 * and mixer snapshots, music crossfades, a trigger zone, a source kept on a line, and footsteps
 * chosen by surface and speed.
 */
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
        // Each note adds a fixed nine-byte group and the track closes with a four-byte group, so
        // Midi(60, 62, 64) builds 3 × 9 + 4 = 31 event bytes.
        var ev = new System.Collections.Generic.List<byte>();
        foreach (var n in notes) ev.AddRange(new byte[] { 0, 0x90, n, 80, 0x81, 0x70, 0x80, n, 0 });
        ev.AddRange(new byte[] { 0, 0xFF, 0x2F, 0 });
        // The last header byte is ev.Count cast to byte, so the event list must stay within 255
        // bytes. That allows at most 27 notes (27 × 9 + 4 = 247).
        var file = new System.Collections.Generic.List<byte> { (byte)'M', (byte)'T', (byte)'h', (byte)'d', 0, 0, 0, 6, 0, 0, 0, 1, 1, 0xE0, (byte)'M', (byte)'T', (byte)'r', (byte)'k', 0, 0, 0, (byte)ev.Count };
        file.AddRange(ev);
        return file.ToArray();
    }

    [Fact]
    public void J20_Music()
    {
        // The files must exist in the scene folder's Midi subfolder before Boot(), because the
        // loader's lists are checked straight after it. Broken.mid is three bytes that cannot
        // parse as MIDI.
        string midi = Path.Combine(folder, "Midi");
        File.WriteAllBytes(Path.Combine(midi, "Alpha.mid"), Midi(60, 62, 64));
        File.WriteAllBytes(Path.Combine(midi, "Beta.mid"), Midi(67));
        File.WriteAllBytes(Path.Combine(midi, "Broken.mid"), new byte[] { 1, 2, 3 });
        Boot();
        var loader = L.midiLoader;
        // The names are sorted before comparing, so the check holds whatever order the loader
        // lists files in. The indices below are looked up by name for the same reason.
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
        // One frame lets the title, dropdown and toggle components start up. After that the
        // dropdown lists the clean names in loader order, and the toggle is interactable because
        // the folder has songs, unlike the empty-folder test below.
        Engine.RunFrames(1);
        Assert.Equal(loader.cleanNames, dd.options.Select(o => o.text));
        Assert.True(toggle.interactable);

        // A built-in song is started first so the next step can show that PlayMidi stops it before
        // the folder player starts.
        L.builtInPlayer.MPTK_Play(2);
        loader.PlayMidi(alpha);
        Assert.False(L.builtInPlayer.MPTK_IsPlaying);              // the built-in player stops first
        Assert.True(L.externalPlayer.MPTK_IsPlaying);
        // Alpha.mid was written with three notes, so the external player counts three.
        Assert.Equal(3, L.externalPlayer.MPTK_NoteCount);
        Assert.Equal("Alpha.mid", gm.currentSongName);
        // Playing a folder song also sends EXT_Trigger to the song-title FSM. DisplayName then
        // fills in the text after the fixed prefix, and ClearName leaves only the prefix.
        Assert.Equal("EXT_Trigger", L.songTitleFsm.events.Last());
        title.DisplayName();
        Assert.Equal("Now Playing: Alpha.mid", title.musicText.text);
        title.ClearName();
        Assert.Equal("Now Playing: ", title.musicText.text);

        loader.PlayMidi(7);                                        // out of range plays 0
        Assert.Equal(loader.cleanNames[0], gm.currentSongName);
        loader.PlayMidi(broken);                                   // a bad file is logged, the name still shown
        // Debug.logs collects everything logged during the test, so this shows that at least one
        // error has been logged by this point.
        Assert.Contains(Debug.logs, l => l.type == LogType.Error);
        Assert.Equal("Broken.mid", gm.currentSongName);

        gm.customMIDI = true;                                      // +/- step the folder songs with wrap
        // From index 2, the last of the three songs, + wraps to 0 and - wraps back to 2. The
        // current song name shows that stepping also plays the song.
        loader.currentIndex = 2;
        Press(KeyCode.Plus);
        Assert.Equal(0, loader.currentIndex);
        Press(KeyCode.Minus);
        Assert.Equal(2, loader.currentIndex);
        Assert.Equal(loader.cleanNames[2], gm.currentSongName);
        gm.customMIDI = false;                                     // else the built-in list
        // With customMIDI off, the keys step the built-in player instead. From 0, - wraps to the
        // last entry of MPTK_ListMidi, and + wraps back to 0.
        L.builtInPlayer.MPTK_Play(0);
        Press(KeyCode.Minus);
        Assert.Equal(MidiPlayerTK.MidiPlayerGlobal.MPTK_ListMidi.Count - 1, L.builtInPlayer.MPTK_MidiIndex);
        Press(KeyCode.Plus);
        Assert.Equal(0, L.builtInPlayer.MPTK_MidiIndex);

        loader.PlayMidi(alpha);
        loader.PlayBuiltIn(1);                                     // the folder player stops
        Assert.False(L.externalPlayer.MPTK_IsPlaying);
        Assert.Equal(1, L.builtInPlayer.MPTK_MidiIndex);
        loader.PlayBuiltIn(4);                                     // a built-in index past the folder list:
        gm.customMIDI = true;                                      // previous goes to the last folder song
        Press(KeyCode.Minus);
        Assert.Equal(2, loader.currentIndex);
        gm.customMIDI = false;
        // The dropdown's PlayMIDI leaves the loader's current index on the chosen entry and the
        // folder player running.
        ddScript.PlayMIDI(alpha);
        Assert.True(L.externalPlayer.MPTK_IsPlaying);
        Assert.Equal(alpha, loader.currentIndex);

        var pitch = new GameObject("Pitch").AddComponent<MIDIPitchScript>();
        pitch.player = L.builtInPlayer;
        // During the next frame MIDIPitchScript copies these three values onto its player, with
        // pitch ending up in MPTK_Transpose.
        pitch.volume = 0.3f; pitch.pitch = -2; pitch.speed = 1.5f;
        Engine.RunFrames(1);
        Assert.Equal((0.3f, -2, 1.5f), (L.builtInPlayer.MPTK_Volume, L.builtInPlayer.MPTK_Transpose, L.builtInPlayer.MPTK_Speed));
        // StopMusic leaves both the folder player and the built-in player stopped.
        L.audio.StopMusic();
        Assert.False(L.externalPlayer.MPTK_IsPlaying || L.builtInPlayer.MPTK_IsPlaying);

        // The directory is resolved four levels up from the test binary's folder. It goes first in
        // PATH, so any program that OpenMIDIDirectory launches is looked up there before the
        // system's own. The finally block restores PATH even if the call throws.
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
        // With no files written, the loader falls back to one empty file name and a single
        // placeholder clean name.
        Assert.Equal(new[] { "" }, L.midiLoader.fileNames);
        Assert.Equal(new[] { "MIDI Folder Empty!" }, L.midiLoader.cleanNames);
        var toggleObj = new GameObject("Custom Toggle");
        var toggle = toggleObj.AddComponent<UnityEngine.UI.Toggle>();
        toggleObj.AddComponent<UI_CustomMIDIToggle>();
        // customMIDI is forced on before the toggle starts. Two frames let the toggle see the
        // empty folder, become non-interactable and switch customMIDI back off.
        gm.customMIDI = true;
        Engine.RunFrames(2);
        Assert.False(toggle.interactable);
        Assert.False(gm.customMIDI);
        L.midiLoader.PlayMidi(0);                                  // the placeholder: logged, name shown
        Assert.Equal("MIDI Folder Empty!", gm.currentSongName);
    }
}

public class SoundTests : Scene
{
    [Fact]
    public void J21_SoundEffectsAndAmbience()
    {
        Boot();
        var am = L.audio;
        // Level.Clip makes a named clip of the given length in seconds. Sources from the pool are
        // taken in call order.
        var a = Level.Clip("A", 1f); var b = Level.Clip("B", 1f);
        am.PlayLocal(a);                                          // round-robin over the pool
        am.PlayLocal(a, 0.5f);
        am.PlayLocal(b, 0.4f, 1.5f);
        // Three calls without the single-instance flag take sources 0, 1 and 2 in turn, and the
        // third keeps its given volume 0.4 and pitch 1.5.
        Assert.Equal(new[] { a, a, b }, am.sources.Take(3).Select(s => s.clip));
        Assert.Equal((0.4f, 1.5f), (am.sources[2].volume, am.sources[2].pitch));
        am.PlayLocal(b, 0.9f, 0.8f, true);                        // single instance: b restarts on its source
        // Source 3 stays empty because the call reused source 2, which now has two plays and the
        // new volume and pitch.
        Assert.Null(am.sources[3].clip);
        Assert.Equal(2, am.sources[2].played.Count);
        Assert.Equal((0.9f, 0.8f), (am.sources[2].volume, am.sources[2].pitch));
        // With singleClipInstance set on the manager, a call without the flag also restarts the
        // source already holding the clip, here source 0, instead of taking a fresh one.
        am.singleClipInstance = true;
        am.PlayLocal(a, 0.3f);                                    // restart keeps the old pitch
        Assert.Equal(2, am.sources[0].played.Count);

        am.PlayPositioned(a, new Vector3(1, 2, 3), 0.6f, 2f);    // moved before playing
        var p = am.positionedSources[0];
        Near(new Vector3(1, 2, 3), p.played.Single().position);
        Assert.Equal((0.6f, 2f), (p.volume, p.pitch));
        am.PlayPositioned(b, new Vector3(4, 0, 0));               // no volume or pitch: both reset to 1
        Assert.Equal((1f, 1f), (am.positionedSources[1].volume, am.positionedSources[1].pitch));
        am.PlayPositioned(a, new Vector3(9, 9, 9));               // single instance: same source, moved
        Near(new Vector3(9, 9, 9), p.transform.position);
        // This reuse took no volume argument, so the volume falls back to 1.
        Assert.Equal(1f, p.volume);
        // A manager created outside the scene setup has no pooled sources. Each of the two calls
        // therefore logs one "No AudioSource found" warning instead of playing.
        var bare = new GameObject("Bare").AddComponent<AudioManager>();
        bare.externalPlayer = L.externalPlayer;
        bare.ambienceSource = am.ambienceSource;
        bare.PlayLocal(a);
        bare.PlayPositioned(a, Vector3.zero, 1f);
        Assert.Equal(2, Debug.logs.Count(l => l.type == LogType.Warning && l.message.Contains("No AudioSource found")));

        L.audio.ambienceSource.volume = 0.5f;                     // fade out, swap, fade in
        var wind = Level.Clip("Wind", 10f);
        am.AmbienceTransitionClip(wind, 5f, 0.4f, 1.2f);
        // Five frames in, the volume is partway down from 0.5 but not silent. After 60 more frames
        // the new clip and pitch are in place, and after 120 more the volume has risen to the
        // target 0.4.
        Engine.RunFrames(5);
        float mid = am.ambienceSource.volume;
        Assert.InRange(mid, 0.01f, 0.49f);
        Engine.RunFrames(60);
        Assert.Same(wind, am.ambienceSource.clip);
        Assert.Equal(1.2f, am.ambienceSource.pitch);
        Engine.RunFrames(120);
        Assert.Equal(0.4f, am.ambienceSource.volume);
        am.AmbienceTransitionClip(wind, 5f, 0.1f, 1f);           // the same clip again: ignored
        Assert.Contains(Debug.logs, l => l.message.StartsWith("Ambience clip is already playing"));
        // SnapShotTransition records the transition time on snapshot 1 and makes it the mixer's
        // current snapshot.
        am.SnapShotTransition(1, 2f);
        Assert.Equal(2f, am.snapshots[1].lastTransition);
        Assert.Same(am.snapshots[1], L.mixer.current);

        var sfx = L.sfx;                                          // music crossfade on the source
        sfx.musicSource.volume = 0.3f;
        sfx.transitionSpeed = 10f;
        // After the fade the volume is back at 0.3, the value set before the transition.
        sfx.MusicTransition(1);
        Engine.RunFrames(60);
        Assert.Same(sfx.musicClips[1], sfx.musicSource.clip);
        Assert.Equal(0.3f, sfx.musicSource.volume);
        // plays counts clip starts on the music source. Repeating the current clip starts nothing,
        // while the override starts it once more.
        int plays = sfx.musicSource.played.Count;
        sfx.MusicTransition(1);                                   // same clip: ignored
        Engine.RunFrames(5);
        Assert.Equal(plays, sfx.musicSource.played.Count);
        sfx.MusicTransitionOverride(1, 10f);                      // override restarts it
        Engine.RunFrames(60);
        Assert.Equal(plays + 1, sfx.musicSource.played.Count);

        sfx.AmbienceTransition(1);                                // ambience through the mixer, in dB
        float db = 0, low = 0;
        // The mixer parameter is sampled every frame to catch its lowest value during the fade.
        // That low point is at or below -60 dB.
        for (int i = 0; i < 30; i++) { Engine.RunFrames(1); L.mixer.GetFloat("AmbienceVolume", out db); low = Mathf.Min(low, db); }
        Assert.True(low <= -60f);
        Assert.Same(sfx.ambienceClips[1], sfx.ambienceSource.clip);
        Engine.RunFrames(60);
        L.mixer.GetFloat("AmbienceVolume", out db);
        // 20 × log10(0.15) ≈ -16.478 dB, checked to three decimals.
        Assert.Equal(20f * Mathf.Log10(0.15f), db, 3);            // the linear 0.15, reached and held

        // The zone is a box around x = 6. Moving the player to (6, 0, 0) puts it inside, and 100
        // frames let both fades finish.
        var zone = Level.Box("Cave", new Vector3(6, 1, 0), new Vector3(2, 2, 2), true);
        var trigger = zone.AddComponent<SFX_AmbienceTrigger>();
        trigger.bgmClip = Level.Clip("Cave Music", 30);
        trigger.musicVolume = 0.7f;
        trigger.ambienceClip = Level.Clip("Drips", 30);
        trigger.ambienceTransitionSpeed = 10f;
        Engine.RunFrames(1);
        L.player.transform.position = new Vector3(6, 0, 0);
        Engine.RunFrames(100);
        Assert.Equal(0.7f, sfx.musicVolume);
        Assert.Equal(sfx.defaultAmbienceVol, sfx.ambienceVolume);   // -1: the default
        Assert.Equal("Cave Music", sfx.musicSource.clip.name);
        Assert.Equal("Drips", sfx.ambienceSource.clip.name);

        // The source is kept at the point on the segment from pointStart (the origin) to pointEnd
        // (10, 0, 0) that is nearest the camera. A camera at x = 15 is past the end, so the source
        // clamps to (10, 0, 0). A camera at (4, 2, 3) projects to (4, 0, 0).
        var river = new GameObject("River").AddComponent<Audio_PositionOnLine>();
        river.source = new GameObject("River Sound").transform;
        river.pointStart = new GameObject("Start").transform;
        river.pointEnd = new GameObject("End").transform;
        river.pointEnd.position = new Vector3(10, 0, 0);
        L.cameraController.enabled = false;                        // the camera stays where it is put
        L.camera.transform.position = new Vector3(15, 2, 0);
        Engine.RunFrames(1);
        Near(new Vector3(10, 0, 0), river.source.position);
        L.camera.transform.position = new Vector3(4, 2, 3);
        Engine.RunFrames(1);
        Near(new Vector3(4, 0, 0), river.source.position);
    }

    [Fact]
    public void Footsteps_follow_the_surface_and_speed()
    {
        Boot(3);
        var steps = L.player.GetComponent<PlayerFootsteps>();
        // With surface index 1 on the ground the step played is "Step Grass". Probability 100
        // makes the accent clip play on the step as well.
        L.ground.AddComponent<FootstepSurface>().surfaceIndex = 1;
        steps.playAccent = true; steps.probability = 100; steps.accentClip = new[] { Level.Clip("Clank") };
        Engine.RunFrames(1);
        steps.PlayClip();
        var step = Played("Step Grass").Single();
        Assert.Equal(steps.volumeMin, step.volume);                // standing still: the quietest
        Assert.Single(Played("Clank"));
        // Thirty frames of W bring the player up to speed, so the next step plays at volumeMax.
        Input.SetKey(KeyCode.W, true);
        Engine.RunFrames(30);
        steps.PlayClip();
        Assert.Equal(steps.volumeMax, Played("Step Grass").Max(s => s.volume));
        L.player.SendMessage("ParticleFX", 0);                   // the animation's dust event
        var dust = steps.pSys.emitted.Single();
        // The dust particle is emitted at the left foot with the configured particle size.
        Near(steps.footL.position, dust.p.position);
        Assert.Equal(steps.particleSize, dust.p.startSize);

        // SFX_RandomPitch picks its clip set from what a ray cast from rayOrigin hits below. A set
        // whose materials share the ground renderer's texture is chosen; with no renderer below,
        // the first set is used.
        var pitch = L.player.AddComponent<SFX_RandomPitch>();
        pitch.jumpScript = L.player.GetComponent<TFP_AutoJump>();
        pitch.source = L.player.GetComponent<AudioSource>();
        pitch.clips01 = new[] { Level.Clip("Stone") };
        pitch.clips02 = new[] { Level.Clip("Sand") };
        var sandTex = new Texture2D(1, 1);
        pitch.materials01 = new[] { new Material() };
        pitch.materials02 = new[] { new Material { mainTexture = sandTex } };
        pitch.mask = Physics.DefaultRaycastLayers;
        pitch.rayOrigin = L.cameraController.camTarget;
        Engine.RunFrames(1);
        pitch.PlayRandomClip();                                   // ground with no renderer: the first set
        Assert.Single(Played("Stone"));
        var rend = L.ground.AddComponent<MeshRenderer>();
        rend.sharedMaterial = new Material { mainTexture = sandTex };
        pitch.PlayRandomClip();                                   // matched by texture
        Assert.Single(Played("Sand"));

        // RushStepEvent plays the given step clip at the player's current position.
        var rush = new GameObject("Rush").AddComponent<EvnoTra.RushStepEvent>();
        L.player.transform.position = new Vector3(2, 0, 5);
        rush.PlayStepSound(Level.Clip("Rush Step"));
        Near(new Vector3(2, 0, 5), Played("Rush Step").Single().position);
    }
}
