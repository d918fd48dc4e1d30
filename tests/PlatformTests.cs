/*
 * Checks the moving and shrinking platforms in a booted scene, advancing time with Engine and
 * reading the deck's position, deltaPosition, sounds and FSM events. The Platform helper builds a
 * mover with its deck parented under it and two waypoints. It uses a one-second path and a
 * half-second end delay, with optional move and stop sounds. The main test follows the deck over
 * time and through pausing, zero time scale, riding, a hand-raised lift, restart on death, and the
 * shrinking platform's events.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlatformTests : Scene
{
    MovingPlatform Platform(string tag, Vector3 from, Vector3 to, bool sounds = false)
    {
        var root = new GameObject("Mover");
        var mp = root.AddComponent<MovingPlatform>();
        // The deck is 0.5 high and centred 0.25 below the given point, so its top sits at that
        // point. The waypoints use the same offset so the deck travels between them unchanged.
        var deck = Level.Box("Deck", from + Vector3.down * 0.25f, new Vector3(3, 0.5f, 3));
        deck.tag = tag;
        deck.transform.SetParent(root.transform);
        mp.platform = deck.transform;
        mp.points = new[] { Level.Make("P0", null, from + Vector3.down * 0.25f).transform, Level.Make("P1", null, to + Vector3.down * 0.25f).transform };
        mp.pathTime = 1f;
        mp.endDelayTime = 0.5f;
        mp.move = true;
        if (sounds)
        {
            mp.moveAudio = Level.Make("Move Audio").AddComponent<AudioSource>();
            mp.moveAudio.clip = Level.Clip("Whirr", 0.2f);
            mp.stopAudio = Level.Make("Stop Audio").AddComponent<AudioSource>();
            mp.stopAudio.clip = Level.Clip("Clunk");
        }
        return mp;
    }

    [Fact]
    public void J14_MovingAndShrinkingPlatforms()
    {
        Boot(3);
        var mp = Platform("Moving", new Vector3(10, 2, 0), new Vector3(10, 2, 8), true);
        Engine.RunFrames(1);
        float Z() => mp.platform.position.z;
        Engine.RunSeconds(0.44f);
        Assert.Equal(0f, Z(), 2);                                 // the first tween only waits
        Assert.Single(mp.stopAudio.played);                       // stopped: the stop sound, once
        // About 0.98 s in, the deck is near z 4, halfway along its 8-unit path. deltaPosition
        // holds the last frame's move, 0.16 on z.
        Engine.RunSeconds(0.54f);
        Assert.Equal(4f, Z(), 1);                                 // halfway, linear
        Assert.Equal(0.16f, mp.deltaPosition.z, 2);
        Assert.True(mp.moveAudio.played.Count >= 1);
        // Half a second later the deck reaches z 8, and half a second after that it is back at z
        // 4.
        Engine.RunSeconds(0.5f);
        Assert.Equal(8f, Z(), 1);
        Engine.RunSeconds(0.5f);
        Assert.Equal(4f, Z(), 1);                                 // Yoyo: back again
        mp.move = false;                                          // paused
        Engine.RunSeconds(0.3f);
        float held = Z();
        Engine.RunSeconds(0.3f);
        Assert.Equal(held, Z());
        // Pausing plays the stop sound a second time.
        Assert.Equal(2, mp.stopAudio.played.Count);
        mp.move = true;
        Engine.RunSeconds(0.2f);
        Assert.True(Z() < held - 1f);
        Time.timeScale = 0;                                       // stopped time keeps the last delta
        Vector3 delta = mp.deltaPosition;
        Engine.RunFrames(3);
        Assert.Equal(delta, mp.deltaPosition);
        Time.timeScale = 1;

        mp.move = false;                                          // the player rides a "Moving" platform
        Engine.RunFrames(1);
        // The player is placed 0.4 above the deck's centre, on its top. Ten frames let the riding
        // component detect the deck and parent the player to it.
        L.player.transform.position = mp.platform.position + Vector3.up * 0.4f;
        Engine.RunFrames(10);
        var ride = L.player.GetComponent<TFP_MovingPlatform>();
        Assert.True(ride.onMoving);
        Assert.Same(mp.platform, L.player.transform.parent);
        Vector3 offset = L.player.transform.position - mp.platform.position;
        mp.move = true;
        Engine.RunSeconds(0.4f);
        Near(offset, L.player.transform.position - mp.platform.position, 0.05f);   // carried along
        Press(KeyCode.Space);                                     // a jump leaves it
        Engine.RunFrames(2);
        Assert.False(ride.onMoving);
        Assert.Equal("Player Root", L.player.transform.parent.name);

        var lift = Platform("Moving", new Vector3(-4, 0.5f, 6), new Vector3(-4, 4.5f, 6));   // a lift the host raises
        lift.move = false;
        Engine.RunFrames(1);
        L.player.transform.position = lift.platform.position + Vector3.up * 0.4f;
        Engine.RunSeconds(1f);
        for (int i = 0; i < 5; i++) { lift.platform.position += Vector3.up * 0.02f; Engine.RunFrames(1); }
        Assert.True(ride.onMoving);
        Assert.InRange(L.controller.Data.yVel, -1f, -0.2f);       // pushed down by this frame's rise only

        mp.restartOnDeath = true;                                 // restarts while the player is dead
        pm.KillPlayerRagdoll();
        Engine.RunFrames(2);
        // Two frames after death the deck is back at its first point, z 0.
        Assert.Equal(0f, Z(), 2);
        pm.Respawn();

        // Standing on the plate tagged "Shrinking" sends Platform_Shrink without parenting the
        // player. Respawning sends Platform_Grow. Once startShrink is set, a further PlatformEnter
        // sends nothing.
        var shrink = new GameObject("Shrinker").AddComponent<ShrinkingPlatform>();
        var plate = Level.Box("Plate", new Vector3(-10, 0.75f, 0), new Vector3(3, 0.5f, 3));
        plate.tag = "Shrinking";
        plate.transform.SetParent(shrink.transform);
        shrink.platform = plate.transform;
        shrink.fsm = shrink.gameObject.AddComponent<PlayMakerFSM>();
        Engine.RunFrames(1);
        L.player.transform.position = new Vector3(-10, 1.3f, 0);
        Engine.RunFrames(5);
        Assert.Equal("Platform_Shrink", shrink.fsm.events.First());
        Assert.Equal("Player Root", L.player.transform.parent.name);   // shrinking ones do not carry
        pm.Respawn();
        Assert.Equal("Platform_Grow", shrink.fsm.events.Last());
        shrink.fsm.events.Clear();
        shrink.startShrink = true;
        shrink.PlatformEnter();
        Assert.Empty(shrink.fsm.events);
    }
}
