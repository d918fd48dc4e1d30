/*
 * Runs game scripts in the test engine and checks what they leave behind: a boid flock and its
 * steering target, a ring course with its counter, a crash script that kills the player, and then
 * a portal effect, torch flames and a teleporter. Both classes derive from Scene and use its
 * helpers: Boot(3) runs first, Level builds boxes, objects and clips and writes named fields,
 * Played(name) lists the plays of a clip, Near compares positions, and pm is the player whose
 * deaths and respawns are checked. Each section wires its fields before any frame runs, so the
 * scripts' start-up code sees them. Later steps rely on state left by earlier ones: the crash
 * checks count on each Respawn unlocking the next death.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BirdTests : Scene
{
    [Fact]
    public void J30_BirdsAndRings()
    {
        Boot(3);
        var flockObj = new GameObject("Flock");
        var flock = flockObj.AddComponent<Boids>();
        flock.prefab = GameObject.CreatePrefab("Bird");
        flock.initBoids = 6;
        flock.speed = 0.1f;
        // One frame lets Boids create its six birds; the child count shows each bird's instance is
        // parented under the flock object.
        Engine.RunFrames(1);
        Assert.Equal(6, flock.boids.Count);
        Assert.Equal(6, flockObj.transform.childCount);
        // Divides by 6 because initBoids is 6; if the flock size changes, this divisor has to
        // change with it.
        Vector3 centre() => flock.boids.Aggregate(Vector3.zero, (s, b) => s + b.position) / 6f;
        Vector3 start = flock.boids[0].position;
        Engine.RunFrames(1);
        // The third argument is the precision, so 0.1 only has to match to three decimals.
        Assert.Equal(0.1f, Vector3.Distance(start, flock.boids[0].position), 3);   // speed 0.1 along the heading
        // The data position and the paired instance's transform must agree after a frame, so the
        // instance follows its boid every frame.
        Near(flock.boids[0].position, flock.boids[0].pairedInstance.transform.position);
        var hunter = Level.Make("Hunter", null, new Vector3(200, 0, 0)).transform;
        flock.overridePosition = hunter;                           // all steer toward the target
        float before = Vector3.Distance(centre(), hunter.position);
        Engine.RunFrames(200);
        // At 0.1 per frame, 200 frames move each bird at most 20 units, so closing the gap by more
        // than 10 means most of that motion went toward the hunter.
        Assert.True(Vector3.Distance(centre(), hunter.position) < before - 10f);

        var managerObj = new GameObject("Rings");
        var manager = managerObj.AddComponent<RingManager>();
        manager.displayText = new GameObject("Ring Text").AddComponent<TMPro.TextMeshProUGUI>();
        int finished = 0;
        manager.ringsFinished.AddListener(() => finished++);
        var billboard = GameObject.CreatePrefab("Billboard");
        var rings = Enumerable.Range(0, 10).Select(i =>
        {
            var ring = Level.Make("Ring " + i, managerObj.transform);
            var rs = ring.AddComponent<Bird_RingScript>();
            rs.billboardPrefab = billboard;
            rs.parentObj = ring;
            rs.colliderRing = Level.Make("Ring Collider", ring.transform);
            rs.numObjects = 4;
            rs.radius = 3f;
            return rs;
        }).ToArray();
        // One frame lets each ring build its billboards and register with the manager, which shows
        // 0 of 10 before anything is collected.
        Engine.RunFrames(1);
        Assert.Equal("0/10", manager.displayText.text);
        var first = rings[0].parentObj.transform;
        // Index 0 is the collider made before the frame ran, so the four billboards follow it at
        // indices 1 to 4.
        Assert.Equal(5, first.childCount);                          // four billboards and the collider
        // Child 2 is the second billboard. Four billboards step 360/4 = 90 degrees, so at radius 3
        // it sits at (3·cos 90°, 3·sin 90°, 0) = (0, 3, 0).
        Near(new Vector3(0, 3, 0), first.GetChild(2).localPosition);   // 90 degrees round at the radius
        // The x and z scales are twice the radius of 3, so the trigger spans the whole ring.
        Assert.Equal(new Vector3(6, 0.25f, 6), rings[0].colliderRing.transform.localScale);
        foreach (var r in rings) r.CollectRing();
        Assert.Equal("10/10", manager.displayText.text);
        Assert.Equal(1, finished);
        rings[0].CollectRing();
        // A ring collected a second time neither raises the count past 10 nor invokes
        // ringsFinished again.
        Assert.Equal(1, finished);                                  // fires once

        var crash = new GameObject("Bird Crash").AddComponent<Bird_KillScript>();
        crash.clip = Level.Clip("Crash");
        Engine.RunFrames(2);                                        // the player is grounded: one crash
        Assert.True(pm._isDead);
        Assert.Single(Played("Crash"));
        // A second passes before Respawn so the death can play out before the player returns.
        Engine.RunSeconds(1f);
        pm.Respawn();                                               // unlocked on Respawn
        Engine.RunFrames(3);
        Assert.True(pm._isDead);
        // The second crash shows that Respawn unlocked the script; without it the grounded player
        // would not be killed again.
        Assert.Equal(2, Played("Crash").Count);
        Engine.RunSeconds(1f);
        // With the script disabled, the last death has to come from the KillLayer collision set up
        // below, not from the grounded check.
        crash.enabled = false;
        pm.Respawn();
        crash.gameObject.AddComponent<SphereCollider>();
        crash.gameObject.AddComponent<Rigidbody>().useGravity = false;
        crash.transform.position = new Vector3(40, 5, 40);
        // The rock falls from y 7 onto the gravity-free sphere at y 5, a two-unit drop that a
        // second of frames covers.
        var rock = Level.Box("Kill Rock", new Vector3(40, 7, 40), Vector3.one);
        rock.tag = "KillLayer";
        rock.AddComponent<Rigidbody>();
        Engine.RunSeconds(1f);                                      // a KillLayer hit kills
        Assert.True(pm._isDead);
    }
}

public class PortalTests : Scene
{
    [Fact]
    public void J31_PortalFlamesTeleporters()
    {
        Boot(3);
        // A trigger box 4 by 2 by 4 centred on (10, 1, 10), so x and z from 8 to 12 count as
        // inside.
        var portal = Level.Box("Portal", new Vector3(10, 1, 10), new Vector3(4, 2, 4), true);
        var fx = portal.AddComponent<PortalFXScript>();
        fx.planeWave = Level.Make("Wave", portal.transform, new Vector3(10, 0.5f, 10)).transform;
        fx.anim = portal.AddComponent<Animator>();
        fx.clip = Level.Clip("Splash"); fx.clip2 = Level.Clip("Hum");
        Engine.RunSeconds(0.3f);
        // At rest the animator speed is 0.75 and the wave keeps its y-scale of 1.
        Assert.Equal(0.75f, fx.anim.GetFloat("Speed"));
        Assert.Equal(1f, fx.planeWave.localScale.y, 3);
        L.player.transform.position = new Vector3(9, 0, 11);       // in: the wave grows and follows
        Engine.RunSeconds(0.3f);
        // Within 0.3 s inside, the wave reaches y-scale 3, the animator speed jumps to 4, and each
        // clip plays once.
        Assert.Equal(3f, fx.planeWave.localScale.y, 3);
        Assert.Equal(4f, fx.anim.GetFloat("Speed"));
        Assert.Single(Played("Splash"));
        Assert.Single(Played("Hum"));
        L.player.transform.position = new Vector3(11, 0, 9);
        Engine.RunFrames(1);
        // The wave takes the player's x and z and keeps its own height of 0.5.
        Near(new Vector3(11, 0.5f, 9), fx.planeWave.position);
        L.player.transform.position = new Vector3(0, 0, 0);        // out: it settles over five times as long
        Engine.RunSeconds(0.6f);
        Assert.InRange(fx.planeWave.localScale.y, 1.2f, 2.8f);
        Engine.RunSeconds(0.7f);
        Assert.Equal(1f, fx.planeWave.localScale.y, 3);
        // Once the player leaves, the wave stops following and stays at the last spot it tracked.
        Near(new Vector3(11, 0.5f, 9), fx.planeWave.position);

        var flameType = ScriptableObject.CreateInstance<FlameType>();
        Level.Set(flameType, "emissionRate", 3f);
        Level.Set(flameType, "emitAll", true);
        var torch = new GameObject("Torch");
        // The torch stays inactive while its fields are wired, so the flame script's start-up runs
        // only at SetActive(true) and sees them.
        torch.SetActive(false);
        var root = Level.Make("Root", torch.transform, new Vector3(2, 0, 0));
        Level.Make("Point", root.transform, new Vector3(2, 1, 0));
        var flames = torch.AddComponent<FX_FlameScript>();
        flames.rootObject = root;
        flames.pSystem = Level.Make("PS", Level.Make("PS Holder", torch.transform).transform).AddComponent<ParticleSystem>();
        flames.emitFSM = torch.AddComponent<PlayMakerFSM>();
        flames.flameType = flameType;
        torch.SetActive(true);
        Engine.RunFrames(1);
        // The emit FSM stays off until emitFlames is set.
        Assert.False(flames.emitFSM.enabled);
        flames.emitFlames = true;
        Engine.RunFrames(1);
        Assert.True(flames.emitFSM.enabled);
        Assert.Equal(3f, flames.emitFSM.FsmVariables.FindFsmFloat("emitRate").Value);
        Assert.True(flames.emitFSM.FsmVariables.FindFsmBool("emitAll").Value);
        // The particle gradient is the flame type's FlameColor instance itself, not an equal copy.
        Assert.Same(flameType.FlameColor, flames.pSystem.colorOverLifetime.color.gradient);
        Level.Set(flameType, "emissionRate", 9f);                  // applied once only
        Engine.RunFrames(1);
        Assert.Equal(3f, flames.emitFSM.FsmVariables.FindFsmFloat("emitRate").Value);
        flames.EmitAll();                                          // in the root's space
        // Root sits at (2, 0, 0) and Point at (2, 1, 0). Relative to Root these are (0, 0, 0) and
        // (0, 1, 0), sorted by height.
        Assert.Equal(new[] { Vector3.zero, new Vector3(0, 1, 0) }, flames.pSystem.emitted.Select(e => e.p.position).OrderBy(p => p.y));
        flames.EmitRandom();
        // EmitRandom emits one more particle, giving three.
        Assert.Equal(3, flames.pSystem.emitted.Count);

        var tele = Level.Box("Teleporter", new Vector3(-10, 1, -10), new Vector3(2, 2, 2), true);
        var ts = tele.AddComponent<TeleporterScript>();
        ts.destination = Level.Make("Destination", null, new Vector3(-10, 0, 30)).transform;
        ts.clip = Level.Clip("Warp"); ts.clip2 = Level.Clip("Warp Low");
        ts.pitch = 1.2f;
        Engine.RunFrames(1);
        L.player.transform.position = new Vector3(-10, 0, -10);
        Engine.RunFrames(2);
        // The destination is at z 30, so z above 29 means the player was moved there.
        Assert.True(L.player.transform.position.z > 29f);
        Assert.Equal(1.2f, Played("Warp").Single().pitch);
        // The low clip plays at half the set pitch: 1.2 / 2 = 0.6.
        Assert.Equal(0.6f, Played("Warp Low").Single().pitch, 4);
        pm.checkpointList = new[] { L.checkpointScript };
        ts.checkpointTele = true;                                  // sets that checkpoint and flame-kills
        ts.flame = flameType;
        L.player.transform.position = new Vector3(-10, 0, -10);
        Engine.RunFrames(2);
        Assert.True(pm._isDead);
        Assert.Same(L.checkpointScript, pm.currentCheckpoint);
        Assert.Same(flameType, pm._ragdollInstance.GetComponent<FX_FlameScript>().flameType);
        Engine.RunSeconds(1f);
        Press(KeyCode.Space);
        // After the death settles, Space respawns the player within 0.3 of the checkpoint set by
        // the teleporter.
        Near(L.checkpointScript.spawnPoint.position, L.player.transform.position, 0.3f);
    }
}
