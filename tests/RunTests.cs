/*
 * Exercises starting, restarting and quitting a run through the Scene helper. Each test boots the
 * level, sets GameManager and Player_Manager state by hand, then triggers the path through the
 * host, a script method or held keys. It then asserts on game state, spawn, checkpoints, tries,
 * timer, music and fades. Each block relies on the state the block before it left, so their order
 * matters: the in-run restart needs the run that gm.StartGame() begins, and each quit depends on
 * the gameState set just before it.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using Xunit;

public class RunTests : Scene
{
    [Fact]
    public void J04_StartARun()
    {
        Boot();
        // A non-zero checkpoint and clock are set first so the asserts can show the start clearing
        // them, rather than finding them already at zero.
        pm.checkpointIndex = 4;
        gm.currentTime = 30f;
        string report = host.Run("W 60");                       // walk into the start trigger
        // Single() also fails on two or more events, so the start trigger must fire exactly once.
        Assert.Equal("EXT_Trigger", L.startFsm.events.Single());
        Assert.Contains("state InGame", report);
        Assert.Equal(GameManager.GameState.InGame, gm.gameState);
        Assert.Same(L.gameSpawn.transform, pm.startSpawn);
        Assert.Equal(0, pm.checkpointIndex);                    // checkpoints cleared
        Assert.Equal(0, gm.currentArea);
        Assert.True(L.player.transform.position.z > 12f);       // respawned at the game spawn, walking on
        Assert.Equal(1, gm.tries);
        // The clock was 30 s above, so a value under 1 s means the start reset it and only a few
        // frames have run since.
        Assert.True(gm.currentTime < 1f);
        Assert.True(L.builtInPlayer.MPTK_IsPlaying);
        Assert.Equal(0, L.builtInPlayer.MPTK_MidiIndex);

        // StartGame(Difficulty) keeps checkpoints and sets the difficulty first; customMIDI skips the song
        L.builtInPlayer.MPTK_Stop();
        // The song is stopped first, so the later IsPlaying check shows that customMIDI kept
        // StartGame from playing it, not that it stopped it.
        gm.customMIDI = true;
        pm.checkpointIndex = 2;
        // The index afterwards is 1, not the 2 set above, and the player ends on this checkpoint's
        // spawn point rather than the game spawn.
        pm.SetNewCheckpoint(L.checkpointScript);
        gm.StartGame(GameManager.Difficulty.Hard);
        Assert.Equal(GameManager.Difficulty.Hard, gm.difficulty);
        Assert.Equal(1, pm.checkpointIndex);
        Near(L.checkpointScript.spawnPoint.position, L.player.transform.position);
        Assert.False(L.builtInPlayer.MPTK_IsPlaying);

        // Each fade call sends one event to the fade FSM, and they arrive in call order.
        L.startScript.FadeIn();
        L.startScript.FadeOut();
        Assert.Equal(new[] { "Fade_In", "Fade_Out" }, L.fadeFsm.events);
        // Disabling turns off the controller, raises the ragdoll camera to priority 100 and blocks
        // input; enabling restores controller and input, and the camera priority is not checked on
        // the way back.
        L.startScript.PlayerEnable(false);
        Assert.False(L.controller.enabled);
        Assert.Equal(100, pm.ragdollCam.Priority);
        Assert.False(gm.canInput);
        L.startScript.PlayerEnable(true);
        Assert.True(L.controller.enabled);
        Assert.True(gm.canInput);
    }

    [Fact]
    public void StartCam_holds_the_player_until_Submit()
    {
        Boot();
        var g = new GameObject("Start Cams");
        var cams = new[] { new GameObject("Start Cam").AddComponent<CinemachineVirtualCamera>() };
        // The camera is inactive when assigned, so seeing it active after three frames shows the
        // script switched it on.
        cams[0].gameObject.SetActive(false);
        g.AddComponent<StartCamScript>().startCams = cams;
        Engine.RunFrames(3);
        Assert.True(cams[0].gameObject.activeSelf);
        Assert.False(gm.canInput || gm.canPause || L.controller.movementEnabled || L.controller.enabled);
        Assert.True(L.emoteCam.activeSelf);
        Assert.Equal("Sit", L.playerAnimator.currentState);
        // A one-frame Return press releases the hold; three frames later the camera is off and all
        // four input flags are on again.
        Press(KeyCode.Return);
        Engine.RunFrames(3);
        Assert.False(cams[0].gameObject.activeSelf);
        Assert.True(gm.canInput && gm.canPause && L.controller.movementEnabled && L.controller.enabled);
    }
}

public class RestartTests : Scene
{
    [Fact]
    public void J10_RestartResetAndQuit()
    {
        Boot(5);
        // Backspace is held for two frames and then released for one, so the prompt is shown only
        // while the key is down.
        Input.SetKey(KeyCode.Backspace, true);
        Engine.RunFrames(2);
        Assert.True(L.resetObject.activeSelf);                  // held: the reset prompt shows
        Input.SetKey(KeyCode.Backspace, false);
        Engine.RunFrames(1);
        Assert.False(L.resetObject.activeSelf);

        L.ui.RestartTry();                                        // StartMenu: only the kill
        Assert.True(pm._isDead);
        // Tries stays at 1 here, unlike the in-run restart below where it drops to 0.
        Assert.Equal(1, gm.tries);
        // After 1.1 s of game time a Space press brings the player back.
        Engine.RunSeconds(1.1f);
        Press(KeyCode.Space);
        Assert.False(pm._isDead);

        gm.StartGame();
        Engine.RunFrames(60);
        // A checkpoint and area 2 are set so the restart has non-zero values to clear.
        pm.SetNewCheckpoint(L.checkpointScript);
        gm.LoadArea(2);
        L.ui.RestartTry();                                        // in a run: back to the start
        Assert.True(pm._isDead);
        Assert.Equal(0, gm.tries);
        Assert.Equal(0f, gm.currentTime);
        Assert.Equal(0, pm.checkpointIndex);
        Assert.Equal(0, gm.currentArea);
        Engine.RunSeconds(1.1f);
        Press(KeyCode.Space);
        Near(L.gameSpawn.transform.position, L.player.transform.position, 0.05f);
        // The respawn after Space counts as the first try of the new run.
        Assert.Equal(1, gm.tries);

        gm.gameState = GameManager.GameState.Ending;
        L.ui.RestartTry();                                        // not in Ending
        Assert.False(pm._isDead);

        gm.gameState = GameManager.GameState.InGame;
        // Song 1 is started so the quit can be seen stopping it.
        L.builtInPlayer.MPTK_Play(1);
        L.ui.QuitGame();                                          // elsewhere: back to the intro area
        Assert.Equal("Fade_In", L.fadeFsm.events.Last());
        // StartMenu arrives between 1.9 s and 2.1 s after the quit, after Fade_In and before
        // Fade_Out.
        Engine.RunSeconds(1.9f);
        Assert.Equal(GameManager.GameState.InGame, gm.gameState);
        Engine.RunSeconds(0.2f);
        Assert.Equal(GameManager.GameState.StartMenu, gm.gameState);
        Assert.Equal("Fade_Out", L.fadeFsm.events.Last());
        Assert.False(L.builtInPlayer.MPTK_IsPlaying);
        Assert.Same(L.introSpawn.transform, pm.startSpawn);
        Assert.Equal(1, gm.tries);                                // 0, then the respawn's try
        Assert.True(L.areas[3].activeSelf && !L.areas[0].activeSelf);
        Assert.True(gm.canInput && gm.canPause);
        // The quit also writes the save file, under ES3's default name in persistentDataPath.
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, ES3.defaultFile)));
        // Outside Loading the quit goes back to the intro area and never closes the application.
        Assert.Equal(0, Application.quitCalls);

        gm.gameState = GameManager.GameState.Loading;
        L.ui.QuitGame();                                          // Loading: fade, stop input, quit
        Assert.False(gm.canInput || gm.canPause || L.controller.enabled);
        // Application.Quit is reached only once just over 2 s have passed.
        Engine.RunSeconds(2.05f);
        Assert.Equal(1, Application.quitCalls);
    }
}
