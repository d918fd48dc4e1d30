/*
 * Plays the ending from the glide trigger through to FinishGame. Entering the trigger sets the
 * Ending state and starts the glide. Pitch changes the glide speed, the stick turns the glider,
 * and holding Space ascends while effects follow. Setting the state back to InGame undoes all of
 * it. FinishGame then sets the completion flags, reports them to Steam, saves them and returns to
 * the start menu. The second test calls FinishGame at several difficulties and try counts to show
 * which flags each one sets.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

public class EndingTests : Scene
{
    [Fact]
    public void J11_EndingGlideAndFinish()
    {
        Boot(5);
        gm.StartGame();
        var data = ScriptableObject.CreateInstance<GliderData>();
        // The data's speed range of 0 to 20 is copied into the glide clamp once gliding starts,
        // and the speeds measured later stay inside it.
        Level.Set(data, "gliderSpeed", new Vector2(0, 20));
        L.glide.gliderData = data;
        var rotate = L.glide.gliderDirection.gameObject.AddComponent<GliderRotate>();
        rotate.playerTrans = L.player.transform;
        rotate.glideScript = L.glide;
        rotate.rotSpeed = 5f;
        var hidden = new GameObject("Level Props");
        var zone = Level.Box("Glide Trigger", new Vector3(8, 1, 0), new Vector3(2, 2, 2), true);
        // Entering the trigger hides every object in its list and starts the glide. Until then the
        // effect scale stays zero and the volume object stays hidden.
        zone.AddComponent<GameObjectTriggerExternal>().obj = new[] { hidden };
        zone.AddComponent<Trigger_Glide>();
        var fx = new GameObject("Ascend FX").AddComponent<AscendFXScript>();
        fx.targetScale = new Vector3(3, 4, 5); fx.scaleSpeed = 0.1f;
        var text = new GameObject("Ascend Text").AddComponent<AscendText>();
        var volume = new GameObject("Glide Volume").AddComponent<GlideVolumeScript>();
        volume.vol = new GameObject("Volume");
        var rush = new GameObject("Wind Rush");
        rush.AddComponent<AudioSource>();
        var wind = rush.AddComponent<WindRushSFX>();
        wind.volumeCurve = AnimationCurve.Linear(0, 0, 1, 1);
        Engine.RunFrames(2);
        Assert.Equal(Vector3.zero, fx.transform.localScale);
        Assert.False(volume.vol.activeSelf);

        L.player.transform.position = new Vector3(8, 0, 0);     // into the glide trigger
        Engine.RunFrames(3);
        Assert.Equal(GameManager.GameState.Ending, gm.gameState);
        Assert.False(hidden.activeSelf);
        Assert.True(L.glide.gliding && pm._isGliding && pm.ascendUnlocked);
        Assert.True(L.glide.killScript.activeSelf && L.glide.gliderCam.activeSelf && L.glide.glideSparkle.activeSelf);
        Assert.Equal("Flying", L.playerAnimator.currentState);
        Assert.Equal(new Vector2(0, 20), L.glide.glideClamp);   // glider data applied
        Assert.True(volume.vol.activeSelf);

        // The rotate component is switched off so it doesn't overwrite the fixed pitch while speed
        // is measured.
        L.glide.gliderDirection.localEulerAngles = new Vector3(80, 0, 0);   // nose down: speed rises
        rotate.enabled = false;
        float s0 = L.glide.currentGlideSpeed;
        Engine.RunFrames(30);
        Assert.True(L.glide.currentGlideSpeed > s0);
        // While gliding, the fall speed is held at or above minus minGravity.
        Assert.True(L.controller.Data.yVel >= -L.glide.minGravity);
        Assert.True(wind.source.volume > 0.1f);                 // wind follows glide speed
        // Gain resets the speed to 5 and runs 0.1 s with the given frame length. Steps of 0.02 s
        // and 0.01 s must end at the same speed to three places.
        float Gain(float frame) { L.glide.currentGlideSpeed = 5f; RunSecondsAt(frame, 0.1f); return L.glide.currentGlideSpeed; }
        Assert.Equal(Gain(0.02f), Gain(0.01f), 3);              // the same per second at any frame rate
        L.glide.gliderDirection.localEulerAngles = new Vector3(-80, 0, 0);  // nose up: speed falls
        float s1 = L.glide.currentGlideSpeed;
        Engine.RunFrames(150);
        Assert.True(L.glide.currentGlideSpeed < s1);
        Assert.InRange(L.glide.currentGlideSpeed, 0f, 20f);

        rotate.enabled = true;                                   // stick down: the nose turns down
        Input.SetKey(KeyCode.S, true);
        Engine.RunFrames(1);
        // DeltaAngle turns the stored 0 to 360 pitch into a signed angle, so a nose-down turn
        // reads as a growing number.
        float pitch = Mathf.DeltaAngle(0, L.glide.gliderDirection.localEulerAngles.x);
        Engine.RunFrames(5);
        Assert.True(Mathf.DeltaAngle(0, L.glide.gliderDirection.localEulerAngles.x) > pitch + 3f);
        rotate.invertGliderVert = true;                          // inverted: the same stick turns it up
        pitch = Mathf.DeltaAngle(0, L.glide.gliderDirection.localEulerAngles.x);
        Engine.RunFrames(5);
        Input.SetKey(KeyCode.S, false);
        Assert.True(Mathf.DeltaAngle(0, L.glide.gliderDirection.localEulerAngles.x) < pitch);
        // With rotSpeed 5 and D held, the player yaws 5 degrees over 0.1 s at either frame length.
        float Yaw(float frame) { float y = L.player.transform.localEulerAngles.y; RunSecondsAt(frame, 0.1f); return Mathf.DeltaAngle(y, L.player.transform.localEulerAngles.y); }
        Input.SetKey(KeyCode.D, true);                           // the turn per second is the same at any frame rate
        Engine.RunFrames(1);
        Assert.Equal(5f, Yaw(0.02f), 2);
        Assert.Equal(5f, Yaw(0.01f), 2);
        Input.SetKey(KeyCode.D, false);

        // The target acceleration is flightAcceleration pointing straight up, and releasing Space
        // brings it back to zero along with the actor count.
        Input.SetKey(KeyCode.Space, true);                       // ascend: push up, one more actor
        Engine.RunFrames(2);
        Near(Vector3.up * L.actions.flightAcceleration, L.glide.targetAcceleration);
        Assert.Equal(1, L.glide.externalActors);
        Assert.Single(Played("Ascend On"));
        Engine.RunFrames(10);
        Near(new Vector3(3, 4, 3), fx.transform.localScale);    // z follows targetScale.x
        Input.SetKey(KeyCode.Space, false);
        Engine.RunFrames(10);
        Assert.Equal(0, L.glide.externalActors);
        Assert.Single(Played("Ascend Off"));
        Assert.Equal(Vector3.zero, L.glide.targetAcceleration);
        Near(new Vector3(5, 0, 5), fx.transform.localScale);
        Assert.False(text.gameObject.activeSelf);
        Input.SetKey(KeyCode.Space, true);                       // released while paused: the press is still taken back
        Engine.RunFrames(2);
        // The menu opens between the press and the release, so the release is only seen while
        // paused.
        L.menu.MenuOpen();
        Input.SetKey(KeyCode.Space, false);
        Engine.RunFrames(2);
        L.menu.Unpause();
        Engine.RunFrames(10);
        Assert.Equal(0, L.glide.externalActors);

        gm.gameState = GameManager.GameState.InGame;             // the ending ends
        Engine.RunFrames(2);
        Assert.False(L.glide.gliding || pm.ascendUnlocked || L.glide.gliderCam.activeSelf);
        Assert.Equal("Grounded", L.playerAnimator.currentState);
        Assert.True(hidden.activeSelf);
        Assert.Equal(Vector3.zero, fx.transform.localScale);
        // UnlockAscend is given a frame to wake, then sets ascendUnlocked again outside the ending
        // and plays its sound once.
        var unlock = new GameObject("Unlock").AddComponent<UnlockAscend>();
        unlock.unlockSound = Level.Clip("Unlock");
        Engine.RunFrames(1);
        unlock.UnlockAscencion();
        Assert.True(pm.ascendUnlocked);
        Assert.Single(Played("Unlock"));

        // With Steam marked as initialized, a Hard finish on one try sets all four completion
        // flags, including Practice and Normal. Each Steam achievement then reads back as
        // achieved.
        SteamManager.SetInitializedForTest(true);
        gm.difficulty = GameManager.Difficulty.Hard;
        gm.tries = 1;
        gm.FinishGame();
        var am = L.achievements;
        Assert.True(am.gameCompletePractice && am.gameCompleteNormal && am.gameCompleteHard && am.gameCompleteNoDeath);
        foreach (var id in new[] { "GameCompleteNormal", "GameCompleteHard", "GameCompleteNoDeath" })
        {
            SteamUserStats.GetAchievement(id, out bool got);
            Assert.True(got, id);
        }
        Assert.True(ES3.Load("gameCompleteHard", false));        // StartIntroArea saved them
        Assert.Equal(GameManager.GameState.StartMenu, gm.gameState);
    }

    [Fact]
    public void FinishGame_sets_the_flags_of_its_difficulty_and_easier_ones()
    {
        Boot();
        // All three calls share one achievements object, so each step asserts false only for flags
        // the earlier calls could not have set.
        var am = L.achievements;
        gm.difficulty = GameManager.Difficulty.Practice;
        gm.tries = 3;
        gm.FinishGame();
        Assert.True(am.gameCompletePractice);
        Assert.False(am.gameCompleteNormal || am.gameCompleteNoDeath);
        gm.difficulty = GameManager.Difficulty.Normal;
        gm.tries = 2;
        gm.FinishGame();
        Assert.True(am.gameCompleteNormal);
        Assert.False(am.gameCompleteHard || am.gameCompleteNoDeath);
        gm.difficulty = GameManager.Difficulty.Iron;
        gm.tries = 0;
        gm.FinishGame();                                         // Iron: only the first-try check
        Assert.True(am.gameCompleteNoDeath);
        Assert.False(am.gameCompleteHard);
    }
}
