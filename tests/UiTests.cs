/*
 * Exercises the difficulty, tooltip, HUD and pause-menu behaviours by building game objects in a
 * booted scene, setting fields directly, stepping frames with Engine.RunFrames and then checking
 * active flags, text, animator states, FSM events and played clips. Each test calls Boot first and
 * then relies on the scene that gives the shared tooltip, menu, audio and post-processing objects.
 * Most checks need a frame step after a change, because the components react in their per-frame
 * updates and not at once. Played counts are cumulative within a test, so later assertions include
 * earlier plays.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UiTests : Scene
{
    [Fact]
    public void J05_Difficulty()
    {
        Boot();
        var g = new GameObject("Difficulty");
        var sw = g.AddComponent<DifficultySwitch>();
        var display = g.AddComponent<DifficultyDisplay>();
        // Three slots, so index 1 and index 2 can be told apart by the active-flag arrays checked
        // below.
        display.difficultyDisplay = Enumerable.Range(0, 3).Select(i => new GameObject("Slot " + i)).ToArray();
        var enable = g.AddComponent<EnableOnDifficulty>();
        enable.practiceObjects = new[] { new GameObject("Practice Only") };
        enable.normalObjects = new[] { new GameObject("Normal Only") };
        var tip = g.AddComponent<Text_Tooltip_NoTrigger>();
        tip.tooltipText = "Default";
        tip.tooltipTextHard = "Hard";
        tip.clip = Level.Clip("Tip");
        tip.pitch = 1f; tip.offPitch = 0.5f;
        // One frame lets the new components initialise before the first switch.
        Engine.RunFrames(1);
        bool[] Slots() => display.difficultyDisplay.Select(d => d.activeSelf).ToArray();

        var seen = new System.Collections.Generic.List<GameManager.Difficulty>();
        // The recorded order shows the switch cycling Hard, Practice, Normal and back to Hard, so
        // a fourth call ends on Hard again.
        for (int i = 0; i < 4; i++) { sw.SwitchDifficulty(); seen.Add(gm.difficulty); }
        Assert.Equal(new[] { GameManager.Difficulty.Hard, GameManager.Difficulty.Practice, GameManager.Difficulty.Normal, GameManager.Difficulty.Hard }, seen);
        Engine.RunFrames(1);
        // With the difficulty on Hard, only slot 1 is active.
        Assert.Equal(new[] { false, true, false }, Slots());
        Assert.False(enable.practiceObjects[0].activeSelf);
        Assert.True(enable.normalObjects[0].activeSelf);
        tip.ToolTipOn();
        Assert.Equal("Hard", L.tooltip1.text);

        sw.SwitchDifficulty();                                 // Practice
        Engine.RunFrames(1);
        Assert.Equal(new[] { false, false, true }, Slots());
        Assert.True(enable.practiceObjects[0].activeSelf);
        Assert.False(enable.normalObjects[0].activeSelf);
        tip.ToolTipOn();
        // The tooltip has a text for Hard but none for Practice, so it falls back to tooltipText.
        Assert.Equal("Default", L.tooltip1.text);               // no Practice text: the default
        tip.ToolTipOff();
        Assert.Equal("Tooltip_Close", L.tooltipAnimator.currentState);
        // Two opens play the clip at pitch, 1, and one close plays it at offPitch, 0.5. Sorting
        // makes the check independent of play order.
        Assert.Equal(new[] { 1f, 1f, 0.5f }, Played("Tip").Select(p => p.pitch).OrderByDescending(p => p).ToArray());

        // Iron has no slot, so every slot is inactive, while the normal-only object stays on.
        gm.difficulty = GameManager.Difficulty.Iron;
        Engine.RunFrames(1);
        Assert.Equal(new[] { false, false, false }, Slots());
        Assert.True(enable.normalObjects[0].activeSelf);
    }

    [Fact]
    public void J22_TooltipsAndHud()
    {
        Boot();
        // The trigger box centred at (5,1,0) with size 2 spans x from 4 to 6, so the player placed
        // at (5,0,0) is inside it and (-5,0,0) is outside.
        var zone = Level.Box("Sign", new Vector3(5, 1, 0), new Vector3(2, 2, 2), true);
        var tip = zone.AddComponent<Text_Tooltip>();
        tip.tooltipText = "Read me";
        tip.clip = Level.Clip("Sign");
        tip.achievementName = "SpeakNeko";
        Engine.RunFrames(1);
        L.player.transform.position = new Vector3(5, 0, 0);
        // Two frames are stepped here, which the physics enter callback and the UI update use.
        Engine.RunFrames(2);
        Assert.Equal("Read me", L.tooltip1.text);
        Assert.Equal("Read me", L.tooltip2.text);
        Assert.Equal("Tooltip_Open", L.tooltipAnimator.currentState);
        Assert.Single(Played("Sign"));
        // The achievement name makes the tooltip look for a Steam manager; none is in the scene,
        // so this log line is the only trace.
        Assert.Contains(Debug.logs, l => l.message == "No Steam Manager Found, Loser...");
        L.player.transform.position = new Vector3(-5, 0, 0);
        Engine.RunFrames(2);
        Assert.Equal("", L.tooltip1.text);
        Assert.Equal("Tooltip_Close", L.tooltipAnimator.currentState);
        // Leaving the zone plays the clip a second time, so open and close each add one play.
        Assert.Equal(2, Played("Sign").Count);

        int history = L.tooltipAnimator.stateHistory.Count;
        // Nothing is open now, so no new animator state should be recorded.
        L.ui.CloseToolTip();                                    // closes only after an open
        Assert.Equal(history, L.tooltipAnimator.stateHistory.Count);

        // The HUD objects follow the game state each frame: hidden in the start menu and while
        // loading, shown in game.
        Assert.False(L.gameUI[0].activeSelf);                   // StartMenu: hidden
        gm.gameState = GameManager.GameState.InGame;
        Engine.RunFrames(1);
        Assert.True(L.gameUI.All(u => u.activeSelf));
        gm.gameState = GameManager.GameState.Loading;
        Engine.RunFrames(1);
        Assert.True(L.gameUI.All(u => !u.activeSelf));

        Input.SetKey(KeyCode.LeftAlt, true);
        Engine.RunFrames(1);
        // Holding LeftAlt hides the canvas by zeroing its alpha.
        Assert.Equal(0f, L.canvasGroup.alpha);
        // While paused the canvas stays visible even with LeftAlt held.
        pm._isPaused = true;                                    // paused: the canvas shows
        Engine.RunFrames(1);
        Assert.Equal(1f, L.canvasGroup.alpha);
        pm._isPaused = false;
        Engine.RunFrames(1);
        Input.SetKey(KeyCode.LeftAlt, false);
        Engine.RunFrames(1);
        // Releasing the key after unpausing brings alpha back to 1.
        Assert.Equal(1f, L.canvasGroup.alpha);
    }
}

public class MenuTests : Scene
{
    [Fact]
    public void J19_PauseMenuAndSettings()
    {
        Boot();
        var menu = L.menu;
        // A tooltip is opened first, so the check below can show that opening the menu closes it.
        L.ui.OpenToolTip("Hint");
        menu.MenuOpen();
        Assert.True(pm._isPaused);
        // Opening the menu blocks both game input and controller movement.
        Assert.False(gm.canInput || L.controller.movementEnabled);
        Assert.Equal("Tooltip_Close", L.tooltipAnimator.currentState);
        Assert.Equal("Menu_Open", L.menuFsm.events.Last());
        Assert.Same(menu.defaultMenu, L.menuFsm.FsmVariables.FindFsmGameObject("menuTarget").Value);
        Assert.Single(Played("Menu Open"));

        var settings = menu.menuList[1];
        menu.MenuSwapTo(settings);
        Assert.Equal("Menu_Swap", L.menuFsm.events.Last());
        Assert.Same(settings, L.menuFsm.FsmVariables.FindFsmGameObject("menuTarget").Value);
        Assert.Single(Played("Menu Swap"));
        // With the FSM flag set, a swap request is ignored: the target stays on settings and no
        // second swap sound plays.
        L.menuFsm.FsmVariables.FindFsmBool("swapping").Value = true;   // the graph is mid-swap
        menu.MenuSwapTo(menu.defaultMenu);
        Assert.Same(settings, L.menuFsm.FsmVariables.FindFsmGameObject("menuTarget").Value);
        Assert.Single(Played("Menu Swap"));
        L.menuFsm.FsmVariables.FindFsmBool("swapping").Value = false;

        menu.SetMusicVolume(0.25f);
        Assert.Equal((0.25f, 0.25f), (L.externalPlayer.MPTK_Volume, L.builtInPlayer.MPTK_Volume));
        var slider = new GameObject("Slider").AddComponent<UnityEngine.UI.Slider>();
        slider.value = 0.75f;
        // The Slider overload reads the slider's value and applies it to both MIDI players, like
        // the float overload.
        menu.SetMusicVolume(slider);
        Assert.Equal((0.75f, 0.75f), (L.externalPlayer.MPTK_Volume, L.builtInPlayer.MPTK_Volume));
        menu.SetMainVolume(0.4f);
        Assert.Equal(0.4f, AudioListener.volume);

        gm.defaultVolume.profile.TryGet(out HauntedPSX.RenderPipelines.PSX.Runtime.CameraVolume cam);
        gm.defaultVolume.profile.TryGet(out HauntedPSX.RenderPipelines.PSX.Runtime.CathodeRayTubeVolume crt);
        gm.defaultVolume.profile.TryGet(out HauntedPSX.RenderPipelines.PSX.Runtime.TonemapperVolume tone);
        Assert.Equal((1920, 1080), (cam.targetRasterizationResolutionWidth.value, cam.targetRasterizationResolutionHeight.value));
        menu.ResolutionToggle(true);
        // Turning the resolution toggle on drops the rasterisation target from 1920x1080 to
        // 320x240.
        Assert.Equal((320, 240), (cam.targetRasterizationResolutionWidth.value, cam.targetRasterizationResolutionHeight.value));
        menu.CRTToggle(true);
        menu.SetGamma(2.2f);
        Assert.True(crt.isEnabled.value);
        Assert.Equal(2.2f, tone.graypointOut.value);
        // Defaults reset gamma to 1.8, switch the CRT effect off and restore the 1920 width.
        menu.SetGraphicsDefaults();
        Assert.Equal((1.8f, false, 1920), (tone.graypointOut.value, crt.isEnabled.value, cam.targetRasterizationResolutionWidth.value));
        menu.ControlsInvertY(true);
        menu.ControlsSetSensitivity(2.5f);
        Assert.True(gm.invertY);
        Assert.Equal(2.5f, gm.lookSensitivity);
        menu.FullScreenToggle(false);
        // Leaving full screen sets a 1280x720 window, and going back restores 1920x1080 full
        // screen.
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
        menu.FullScreenToggle(true);
        Assert.Equal((1920, 1080, true), (Screen.width, Screen.height, Screen.fullScreen));
        menu.CustomMIDIToggle(false);
        Assert.False(gm.customMIDI);
        // Switching custom MIDI off starts the built-in player.
        Assert.True(L.builtInPlayer.MPTK_IsPlaying);

        var sub = settings.AddComponent<UI_Submenu>();
        sub.defaultSelect = new GameObject("Volume Slider");
        sub.returnMenu = menu.defaultMenu;
        // Toggling the submenu off and on triggers its enable logic in the next frames.
        settings.SetActive(false);
        Engine.RunFrames(1);
        settings.SetActive(true);
        Engine.RunFrames(1);
        Assert.Null(L.eventSystem.currentSelectedGameObject);
        Engine.RunFrames(1);
        // The default selection is applied only on the second frame after enabling; after one
        // frame nothing is selected.
        Assert.Same(sub.defaultSelect, L.eventSystem.currentSelectedGameObject);   // two frames after opening
        Press(KeyCode.Escape);                                    // Cancel goes back to returnMenu
        Assert.Same(menu.defaultMenu, L.menuFsm.FsmVariables.FindFsmGameObject("menuTarget").Value);

        menu.MenuClose();
        Assert.Equal("Menu_Close", L.menuFsm.events.Last());
        Assert.Single(Played("Menu Close"));
        // MenuClose only sends the close event; Unpause is needed to restore pause state and
        // input.
        Assert.True(pm._isPaused);                                // closing does not unpause
        menu.Unpause();
        Assert.False(pm._isPaused);
        Assert.True(gm.canInput && L.controller.movementEnabled);
        menu.DeactivateMenus();
        // DeactivateMenus sets every entry of menuList inactive.
        Assert.True(menu.menuList.All(m => !m.activeSelf));
    }
}
