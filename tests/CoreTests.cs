/*
 * Covers start-up wiring, area switching, the game clock and countdown, terrain texture lookup and
 * several small helper components. Boot builds the level before each check, while J01 calls
 * Level.Build directly so it can change style values before the first frame. Clock numbers assume
 * a 0.02 s frame: 75.436 plus ten frames gives 75.656. Each test reads state through the same
 * shared handles, so earlier steps in a test set up later ones.
 */
using System;
using System.Collections;
using System.Linq;
using InControl;
using UnityEngine;
using Xunit;

public class CoreTests : Scene
{
    /// <summary>
    /// Takes each object's activeSelf in array order, so area states compare as one bool array.
    /// </summary>
    static bool[] Active(GameObject[] a) => Array.ConvertAll(a, x => x.activeSelf);

    [Fact]
    public void J01_BootAndSpawn()
    {
        // Builds without Boot so the style values are in place before the first frame; the
        // controller must then hold 11, 7, 5, 60 and 30.
        L = Level.Build();
        Level.Set(L.defaultStyle, "jumpPower", 11f);
        Level.Set(L.defaultStyle, "speed", 7f);
        Level.Set(L.defaultStyle, "airSpeed", 5f);
        Level.Set(L.defaultStyle, "acceleration", 60f);
        Level.Set(L.defaultStyle, "deceleration", 30f);
        // The listener is attached before the only frame and removed after it, so respawns counts
        // just the respawn raised at start and must be 1.
        int respawns = 0;
        UnityEngine.Events.UnityAction count = () => respawns++;
        EventManager.StartListening("Respawn", count);
        // The player starts at (5, 0, 5) and must be at the origin after that first frame.
        L.player.transform.position = new Vector3(5, 0, 5);
        Engine.RunFrames(1);
        EventManager.StopListening("Respawn", count);

        Assert.Same(L.gm, GameManager.Instance);
        Assert.Equal(8f, LightFlicker.GLOB_RATE);
        Assert.Equal(4, gm.characterActions.XLeft.Bindings.Count);
        Assert.Same(L.ui, gm.uiManager);
        Assert.NotNull(gm.directionalLight);
        Assert.Same(L.player, pm.playerObject);
        Assert.Same(L.controller, pm.playerController);
        Assert.Same(L.rig, pm.playerRig);
        Assert.Same(L.ragdollCam, pm.ragdollCam);
        Assert.Same(L.fadeFsm, gm._fadeAnimator);
        Assert.Same(L.glide, pm.glideScript);
        Assert.Same(L.defaultStyle, pm.currentCharacter);
        Assert.Equal((11f, 7f, 5f, 60f, 30f), (L.controller.jumpSpeed, L.controller.moveSpeed, L.controller.airMoveSpeed, L.controller.acceleration, L.controller.deceleration));
        Assert.Same(L.cannonballPool, gm.cannonballPool);
        Assert.Same(L.explosionPool, gm.explosionPool);
        Assert.Same(L.introSpawn.transform, pm.introSpawn);
        Assert.Same(L.gameSpawn.transform, pm.gameSpawn);
        Near(Vector3.zero, L.player.transform.position);
        Assert.Equal(1, gm.tries);
        Assert.Equal(1, respawns);

        // a second GameManager removes only its component; a second identifier destroys itself
        var other = new GameObject("Second GM");
        other.AddComponent<GameManager>();
        var dup = new GameObject("Second Identifier").AddComponent<PlayerIdentifier>();
        dup.defaultCharacter = L.defaultStyle;
        Engine.RunFrames(1);
        // The second object must survive with its GameManager removed. dup's object tests false
        // because it was destroyed, and the first identifier keeps its player.
        Assert.True(other);
        Assert.Null(other.GetComponent<GameManager>());
        Assert.Same(L.gm, GameManager.Instance);
        Assert.False(dup.gameObject);
        Assert.Same(L.player, pm.playerObject);
    }

    [Fact]
    public void J09_Areas()
    {
        Boot();
        var a = L.areas;
        // From area 0, loading area 1 leaves area 0 on and area 1 on, giving [on, on, off, off].
        gm.LoadArea(1);                       // the current area (0) stays on
        Assert.Equal(new[] { true, true, false, false }, Active(a));
        Assert.Equal(1, gm.currentArea);
        // Index 7 is past the four areas, so both the area states and currentArea stay as they
        // were.
        gm.LoadArea(7);                       // out of range: nothing changes
        Assert.Equal(1, gm.currentArea);
        Assert.Equal(new[] { true, true, false, false }, Active(a));
        a[3].SetActive(true);
        // Area 3 is turned on by hand first. Loading 2 from area 1 leaves only 1 and 2 on.
        gm.LoadArea(2);                       // every area but the current one goes off
        Assert.Equal(new[] { false, true, true, false }, Active(a));
        Assert.Equal(2, gm.currentArea);
        // With -1, currentArea stays 2, area 0 turns on and area 1 turns off.
        gm.LoadArea(-1);
        Assert.Equal(new[] { true, false, true, false }, Active(a));
        Assert.Equal(2, gm.currentArea);
        gm.LoadAreaHard(1);                   // all off first, then the target
        Assert.Equal(new[] { false, true, false, false }, Active(a));
        Assert.Equal(1, gm.currentArea);
        // Respawn() loads lastCheckpointArea, so currentArea becomes 0.
        gm.lastCheckpointArea = 0;
        pm.Respawn();                         // loads the last checkpoint's area
        Assert.Equal(0, gm.currentArea);
        // Respawn(3) loads area 3 hard, so it is the only area left on.
        pm.Respawn(3);                        // loads that area hard
        Assert.Equal(new[] { false, false, false, true }, Active(a));
    }

    [Fact]
    public void J06_ClockAndCountdown()
    {
        Boot();
        var timer = new GameObject("Timer").AddComponent<TimerScript>();
        timer.timerText = new GameObject("Timer Text").AddComponent<TMPro.TextMeshProUGUI>();
        var countdown = new GameObject("Countdown").AddComponent<CountdownTimerScript>();
        countdown.timerText = new GameObject("Countdown Text").AddComponent<TMPro.TextMeshProUGUI>();
        // In StartMenu, 50 frames leave the clock at 0 and the countdown at its 600 start.
        Engine.RunFrames(50);                  // StartMenu: the clock stands still
        Assert.Equal(0f, gm.currentTime);
        Assert.Equal(600f, gm.currentTimer);

        gm.gameState = GameManager.GameState.InGame;
        // 75.436 plus one 0.02 s frame is 75.456, which is 1 minute 15.456 seconds. The string
        // shows 15.45, so hundredths are cut rather than rounded; the countdown goes 600 - 0.02 =
        // 599.98.
        gm.currentTime = 75.436f;
        Engine.RunFrames(1);
        Assert.Equal("00:01:15.45", gm.currentTimeString);
        Assert.Equal("00:01:15.45", timer.timerText.text);
        Assert.Equal(599.98f, gm.currentTimer, 3);
        Assert.Equal(gm.currentTimerString, countdown.timerText.text);

        // pauseClock holds the time at 75.456 across ten frames.
        gm.pauseClock = true;
        Engine.RunFrames(10);
        Assert.Equal(75.456f, gm.currentTime, 3);
        gm.pauseClock = false;
        // While the player is paused, ten frames add 0.2 to the clock, giving 75.656, and the
        // countdown stays at 599.98.
        pm._isPaused = true;                   // paused player: the countdown waits, the clock runs
        Engine.RunFrames(10);
        Assert.Equal(599.98f, gm.currentTimer, 3);
        Assert.Equal(75.656f, gm.currentTime, 3);
        pm._isPaused = false;

        // 0.03 drops to 0.01 and then to -0.01 before it is held at 0, and the string reads all
        // zeros.
        countdown.SetTimer(0.03f);
        Engine.RunFrames(3);                   // below zero for a frame, then it sits at 0
        Assert.Equal(0f, gm.currentTimer);
        Assert.Equal("00:00:00.00", gm.currentTimerString);
        // SetTimer sets currentTimer directly, and TimerReset sets currentTime back to 0.
        gm.SetTimer(5f);
        Assert.Equal(5f, gm.currentTimer);
        gm.TimerReset();
        Assert.Equal(0f, gm.currentTime);
    }

    [Fact]
    public void J32_TerrainSurface()
    {
        var terrain = new GameObject("Terrain").AddComponent<Terrain>();
        terrain.transform.position = new Vector3(10, 0, 10);
        // The terrain covers x and z from 10 to 110. With the 4 by 4 map each cell spans 25 units,
        // so a point falls in cell ((x - 10) / 25, (z - 10) / 25), taking the whole part.
        var data = terrain.terrainData = new TerrainData { size = new Vector3(100, 10, 100) };
        var tex = new[] { new Texture2D(1, 1) { name = "grass" }, new Texture2D(1, 1) { name = "rock" }, new Texture2D(1, 1) { name = "sand" } };
        data.terrainLayers = tex.Select(t => new TerrainLayer { diffuseTexture = t }).ToArray();
        var map = new float[4, 4, 3];                // [z, x, layer]
        map[2, 1, 1] = 0.7f; map[2, 1, 0] = 0.3f;    // x 35, z 60 → cell (1, 2)
        map[0, 3, 0] = 0.5f; map[0, 3, 2] = 0.5f;    // a tie keeps the lower index
        data.SetAlphamaps(0, 0, map);

        Assert.Equal(new[] { 0.3f, 0.7f, 0f }, TerrainSurface.GetTextureMix(terrain, new Vector3(35, 0, 60)));
        Assert.Same(tex[1], TerrainSurface.GetMainTexture(terrain, new Vector3(35, 0, 60)));
        // (90, 12) gives cell (3.2, 0.08), that is (3, 0). Grass and sand tie at 0.5 there, and
        // the lower index wins.
        Assert.Same(tex[0], TerrainSurface.GetMainTexture(terrain, new Vector3(90, 0, 12)));
        // (12, 12) falls in cell (0, 0), where every weight is 0, so the first texture is
        // returned.
        Assert.Same(tex[0], TerrainSurface.GetMainTexture(terrain, new Vector3(12, 0, 12)));   // all zero
    }

    [Fact]
    public void J33_FsmHelpers()
    {
        Boot();
        var g = new GameObject("Helpers");
        var state = g.AddComponent<Player_GetState>();
        state.stateFSM = g.AddComponent<PlayMakerFSM>();
        state.stateFSM.ActiveStateName = "Idle";
        Assert.Equal("Idle", state.GetPlayerState());
        // With checkState set, three frames must log the state exactly once and clear the flag.
        state.checkState = true;
        Engine.RunFrames(3);
        Assert.Single(Debug.logs, l => l.message == "Current Player State: Idle");
        Assert.False(state.checkState);

        var rv = g.AddComponent<RandomVector3>();
        rv.variance = new Vector3(1, 0, 2);
        // Variance (1, 0, 2) around (10, 10, 10) keeps x in 9 to 11, y exactly 10 and z in 8 to
        // 12. The second overload uses its own variance argument instead.
        for (int i = 0; i < 50; i++)
        {
            Vector3 v = rv.GetRandomVector(new Vector3(10, 10, 10));
            Assert.InRange(v.x, 9f, 11f); Assert.Equal(10f, v.y); Assert.InRange(v.z, 8f, 12f);
            Vector3 o = rv.GetRandomVector(Vector3.zero, new Vector3(0, 3, 0));
            Assert.Equal(0f, o.x); Assert.InRange(o.y, -3f, 3f);
            // GetEvenVector adds one offset to all three axes, so with spread 2 around 1 each axis
            // lies in -1 to 3.
            Vector3 e = rv.GetEvenVector(Vector3.one, 2f);
            Assert.Equal(e.x, e.y); Assert.Equal(e.y, e.z); Assert.InRange(e.x, -1f, 3f);
        }

        var pi = g.AddComponent<AudioManager_PlaymakerInterface>();
        Engine.RunFrames(1);
        g.transform.position = new Vector3(3, 4, 5);
        // PlayPositioned plays at the component's transform, which was just moved to (3, 4, 5),
        // using the given volume and pitch.
        pi.PlayPositioned(Level.Clip("Bell"), 0.5f, 2f);
        var bell = Played("Bell").Single();
        Near(new Vector3(3, 4, 5), bell.position);
        Assert.Equal((0.5f, 2f), (bell.volume, bell.pitch));
        pi.PlayLocal(Level.Clip("Chime"), 0.25f, 1f);
        Assert.Equal(0.25f, Played("Chime").Single().volume);
        // SendToolTip fills the first text and opens the tooltip. CloseToolTip clears the second
        // text and plays the close state.
        pi.SendToolTip("Hello");
        Assert.Equal("Hello", L.tooltip1.text);
        Assert.Equal("Tooltip_Open", L.tooltipAnimator.currentState);
        pi.CloseToolTip();
        Assert.Equal("", L.tooltip2.text);
        Assert.Equal("Tooltip_Close", L.tooltipAnimator.currentState);

        // (15 - 10) / 10 = 0.5, and 25 is clamped to 1. Inverted, 12 gives 1 - 0.2 = 0.8.
        // DeNormalize gives 10 + 1.5 × 10 = 25 with no clamping.
        Assert.Equal(0.5f, NormalizeValue.Normalize(15, 10, 20));
        Assert.Equal(1f, NormalizeValue.Normalize(25, 10, 20));
        Assert.Equal(0.8f, NormalizeValue.Normalize(12, 10, 20, true), 5);
        Assert.Equal(25f, NormalizeValue.DeNormalize(1.5f, 10, 20));
    }
}
