/*
 * Drives a death and a respawn through simulated frames and key presses, then checks what reacts
 * to them: the ragdoll, the cameras, the saved tries total, the try text and the digit counter.
 * The second test puts the player into each kind of killer in turn and revives between them. Steps
 * inside a test build on earlier ones in the same scene. One example is the one-second wait that
 * must pass before a respawn is accepted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DeathTests : Scene
{
    [Fact]
    public void J07_DeathAndRespawn()
    {
        Boot(5);
        gm.StartGame();
        int before = L.achievements.triesTotal;
        L.player.transform.position = new Vector3(0, 0, 30.5f);
        Input.SetKey(KeyCode.W, true);
        // Holding W walks the player from z 30.5 into the kill trigger. The loop stops on the
        // first dead frame, capped at 60, so the asserts below see the state just after the death.
        for (int i = 0; i < 60 && !pm._isDead; i++) Engine.RunFrames(1);   // into the kill trigger
        Input.SetKey(KeyCode.W, false);
        Assert.True(pm._isDead);
        Assert.False(L.player.activeSelf);
        Assert.False(L.rig.activeSelf);
        var ragdoll = pm._ragdollInstance;
        Assert.True(ragdoll);
        Near(L.player.transform.position, ragdoll.transform.position);
        // The forward walk must leave a positive z momentum so that the velocity check means
        // something. The ragdoll's root body then moves at that momentum times ragdollForce.
        var momentum = L.player.GetComponent<TFP_Momentum>().momentumVector;
        Assert.True(momentum.z > 0.05f);
        Near(momentum * pm.ragdollForce, ragdoll.GetComponent<RagdollScript>().rootRB.velocity);
        Assert.Same(ragdoll.GetComponent<Rigidbody>(), ragdoll.GetComponent<RagdollScript>().rootRB);
        Assert.Equal(100, L.ragdollCam.Priority);
        Assert.Same(ragdoll.GetComponent<RagdollScript>().target, L.ragdollCam.LookAt);
        Assert.False(L.emoteCam.activeSelf);
        // The total rises by one in memory and in the saved store, which is read back with 0 as
        // its default.
        Assert.Equal(before + 1, L.achievements.triesTotal);
        Assert.Equal(before + 1, ES3.Load("triesTotal", 0));
        Assert.Single(Played("Death"));
        L.glide.externalActors = 1;                             // a vent's push, counted before the death
        L.glide.targetExternalForce = Vector3.up * 5;

        Press(KeyCode.Space);                                   // too early: the timer runs on real time
        Assert.True(pm._isDead);
        Engine.RunSeconds(1f);
        Press(KeyCode.Space);
        Assert.False(pm._isDead);
        Assert.False(ragdoll);                                  // "Respawn" destroys ragdolls
        Assert.True(L.player.activeSelf && L.rig.activeSelf && L.controller.enabled);
        Near(pm.spawnPoint, L.player.transform.position, 0.05f);
        Assert.Equal(2, gm.tries);
        Assert.Equal("IncrementTry", L.tryAnimator.currentState);
        Assert.Equal(0, L.ragdollCam.Priority);
        Assert.Equal(0, L.glide.externalActors);                // "Respawn" clears the glide's pushes
        Assert.Equal(Vector3.zero, L.glide.targetExternalForce);

        // The try text and script are built here and given a frame to wake before IncrementTry
        // runs. The text then reads 2, the same as the tries count above, and the Count clip plays
        // once.
        var tryText = new GameObject("Try Text").AddComponent<TMPro.TextMeshProUGUI>();
        var tryScript = new GameObject("Try").AddComponent<TryScript>();
        tryScript.countText = tryText;
        tryScript.countClip = Level.Clip("Count");
        Engine.RunFrames(1);
        tryScript.IncrementTry();
        Assert.Equal("2", tryText.text);
        Assert.Single(Played("Count"));

        // With triesTotal set to 27, the counter gets two frames to update. Renderer 3 holds the 7
        // and renderer 2 the 2, each read from material slot 1.
        var counter = new GameObject("Counter").AddComponent<TryCounterTotal>();
        counter.standRenderers = Enumerable.Range(0, 4).Select(i => (Renderer)new GameObject("Digit " + i).AddComponent<MeshRenderer>()).ToArray();
        L.achievements.triesTotal = 27;
        Engine.RunFrames(2);
        var block = new MaterialPropertyBlock();
        counter.standRenderers[3].GetPropertyBlock(block, 1);
        Assert.Equal(new Vector4(1, 1, 0.4f, -0.5f), block.GetVector("_MainTex_ST"));   // digit 7
        counter.standRenderers[2].GetPropertyBlock(block, 1);
        Assert.Equal(new Vector4(1, 1, 0.4f, 0f), block.GetVector("_MainTex_ST"));      // digit 2
    }

    [Fact]
    public void Every_killer_kills_a_Player_and_only_a_Player()
    {
        Boot(5);
        // Revive waits a second because an earlier respawn press is ignored, then lets a frame
        // pass. Place gives physics two frames to report the new overlap.
        void Revive() { Engine.RunSeconds(1f); pm.Respawn(); Engine.RunFrames(1); }
        void Place(Vector3 p) { L.player.transform.position = p; Engine.RunFrames(2); }

        var flameType = ScriptableObject.CreateInstance<FlameType>();
        var flame = Level.Box("Flame", new Vector3(10, 1, 0), new Vector3(2, 2, 2), true);
        flame.AddComponent<ObstacleKillTriggerFlame>().flameType = flameType;
        Engine.RunFrames(1);
        // The player stands inside the 2-unit flame box at (10, 1, 0). The ragdoll's flame script
        // gets the same FlameType, and its emitter FSM turns on a frame later.
        Place(new Vector3(10, 0, 0));
        Assert.True(pm._isDead);
        var flames = pm._ragdollInstance.GetComponent<FX_FlameScript>();
        Assert.Same(flameType, flames.flameType);
        Assert.True(flames.emitFlames);
        Engine.RunFrames(1);
        Assert.True(flames.emitFSM.enabled);
        Revive();

        L.killTrigger.GetComponent<ObstacleKillTrigger>().ignoreGliding = true;
        pm._isGliding = true;
        Place(new Vector3(0, 0, 34));
        Assert.False(pm._isDead);                                // passed while gliding
        pm._isGliding = false;
        // Stepping out to z 20 first makes the return to z 34 a fresh entry into the trigger, now
        // that gliding is off.
        Place(new Vector3(0, 0, 20));
        Place(new Vector3(0, 0, 34));
        Assert.True(pm._isDead);
        Revive();
        // Moves the revived player clear of the kill trigger before the falling-rock part.
        Place(new Vector3(0, 0, 20));

        var rock = Level.Box("Rock", new Vector3(-10, 3, 0), Vector3.one);
        rock.AddComponent<Rigidbody>();
        // Only the rock has a death sound, so a single Crush shows that only the rock's hit
        // counted.
        rock.AddComponent<Obstacle_Kill_Collider>().deathSound = Level.Clip("Crush");
        var stone = Level.Box("Stone", new Vector3(-14, 3, 0), Vector3.one);
        stone.AddComponent<Rigidbody>();
        stone.AddComponent<Obstacle_Kill_Collider>();
        Engine.RunFrames(1);
        L.player.transform.position = new Vector3(-10, 0, 0);
        Engine.RunFrames(60);                                    // the rock falls on the player
        Assert.True(pm._isDead);
        Assert.Single(Played("Crush"));                          // the stone only hit the ground
        Revive();

        var glideKill = Level.Box("Glide Kill", new Vector3(20, 1, 0), new Vector3(3, 2, 3), true);
        var gk = glideKill.AddComponent<GlideKillScript>();
        // 1 << 9 is the mask for layer 9, the layer given to the wall that overlaps the glide-kill
        // box. The wall's kinematic body lets the pair report trigger events at all.
        gk.deathLayer = 1 << 9;
        gk.clip = Level.Clip("Splat");
        var wall = Level.Box("Death Wall", new Vector3(20, 1, 0), new Vector3(1, 1, 1), true);
        wall.layer = 9;
        wall.AddComponent<Rigidbody>().isKinematic = true;
        Engine.RunFrames(5);                                     // enter + 4 stays
        Assert.False(pm._isDead);
        Engine.RunFrames(1);
        Assert.True(pm._isDead);                                 // the fifth stay kills
        Assert.Single(Played("Splat"));
    }
}
