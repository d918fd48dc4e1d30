/*
 * Builds a laser eye, a machine gun and a machine gunner from bare objects and checks each one
 * against the player and the scene. The laser is run through a miss, a kill and an inactive state.
 * The gun fires at a destructible column, then at the player, then at the sky. The gunner is
 * crushed by a falling rock, and Respawn brings it back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GunTests : Scene
{
    Obstacle_LaserEye Laser(Vector3 at)
    {
        var g = new GameObject("Laser Eye");
        g.SetActive(false);                                      // set up before it wakes, as in the scene
        g.transform.position = at;
        var eye = g.AddComponent<Obstacle_LaserEye>();
        eye.laser = Level.Make("Beam", g.transform).AddComponent<LineRenderer>();
        eye.particleSys = Level.Make("Sparks", g.transform).AddComponent<ParticleSystem>();
        // The sparks and the hiss audio start stopped, so isPlaying reflects only what the eye
        // itself started.
        eye.particleSys.playOnAwake = false;
        eye.hissSource = Level.Make("Hiss", g.transform).AddComponent<PlayMakerFSM>();
        eye.hissSource.gameObject.AddComponent<AudioSource>().playOnAwake = false;
        eye.beamLoop = Level.Make("Beam Loop", g.transform).transform;
        eye.playBeamLoop = true;
        eye.killSound = Level.Clip("Zap");
        eye.skeleSound = Level.Clip("Crumble");
        eye.mask = Physics.DefaultRaycastLayers;
        eye.laserWidth = 0.2f;
        eye.flameType = ScriptableObject.CreateInstance<FlameType>();
        g.SetActive(true);
        return eye;
    }

    [Fact]
    public void J28_LaserEyeMachineGunGunner()
    {
        Boot(3);
        var eye = Laser(new Vector3(-10, 1, 0));                  // looks along +z, 20 long
        Engine.RunFrames(2);
        Assert.Equal(new Vector3(-10, 1, 20), eye.laser.GetPosition(1));   // a miss: full length
        Assert.Empty(eye.hissSource.events);
        // At x -10.2 the player overlaps the 0.2-wide beam. The kill plays Zap and sends
        // EXT_Trigger to the hiss FSM, and the next miss sends EXT_Trigger2.
        L.player.transform.position = new Vector3(-10.2f, 0, 5);  // standing in it
        Engine.RunFrames(1);
        Assert.True(pm._isDead);
        Assert.Single(Played("Zap"));
        Assert.Equal("EXT_Trigger", eye.hissSource.events.Single());
        Assert.True(eye.particleSys.isPlaying);
        Assert.True(eye.laser.GetPosition(1).z < 5f);              // the beam ends on the player
        Engine.RunFrames(2);                                       // the player is gone: a miss again
        Assert.Equal("EXT_Trigger2", eye.hissSource.events.Last());
        Assert.False(eye.particleSys.isPlaying);
        L.cameraController.enabled = false;                        // the camera stays where it is put
        // The point on the beam line (x -10, y 1) nearest a camera at z 12 is (-10, 1, 12).
        L.camera.transform.position = new Vector3(-5, 1, 12);      // the loop sits nearest the camera
        Engine.RunFrames(1);
        Near(new Vector3(-10, 1, 12), eye.beamLoop.position);
        // A respawn is taken only after a second has passed since the death.
        Engine.RunSeconds(1f);
        pm.Respawn();
        L.player.transform.position = new Vector3(-11.5f, 0, 5);  // beside it: safe
        Engine.RunFrames(3);
        Assert.False(pm._isDead);
        eye.laserActive = false;                                   // inactive: all hidden and muted
        Engine.RunFrames(1);
        Assert.False(eye.laser.gameObject.activeSelf || eye.beamLoop.gameObject.activeSelf);
        Assert.Equal(0f, eye.hissSource.GetComponent<AudioSource>().volume);

        var gunObj = new GameObject("Machine Gun");
        gunObj.transform.position = new Vector3(10, 1, 0);
        var gun = gunObj.AddComponent<Obstacle_MachineGun>();
        gun.mask = Physics.DefaultRaycastLayers;
        gun.particleSys = Level.Make("Hits", gunObj.transform).AddComponent<ParticleSystem>();
        gun.muzzleSys = Level.Make("Muzzle", gunObj.transform).AddComponent<ParticleSystem>();
        gun.bulletTrail = Level.Make("Tracer", gunObj.transform).AddComponent<LineRenderer>();
        gun.bulletTrail.gameObject.SetActive(false);
        // The tracer is hidden before every shot, so activeSelf shows only what that shot did. Ten
        // shots at interval 2 give three trails.
        gun.trailInterval = 2;
        gun.clip = Level.Clip("Bang"); gun.clipHit = Level.Clip("Ping"); gun.clipKill = Level.Clip("Hit");
        var column = Level.Box("Column", new Vector3(10, 1, 8), new Vector3(2, 4, 2));
        column.tag = "Destructable";
        var destruct = column.AddComponent<Obstacle_Column_Destructable>();
        destruct.parts = Enumerable.Range(0, 3).Select(i => Level.Make("Part", column.transform)).ToArray();
        destruct.partSys = column.AddComponent<ParticleSystem>();
        Engine.RunFrames(1);
        gun.Fire();                                                // StartMenu: nothing
        Assert.Empty(Played("Bang"));
        gm.gameState = GameManager.GameState.InGame;
        int trails = 0;
        for (int i = 0; i < 10; i++)
        {
            gun.bulletTrail.gameObject.SetActive(false);
            gun.Fire();
            if (gun.bulletTrail.gameObject.activeSelf) trails++;
        }
        Assert.Equal(3, trails);                                   // every third hit
        Assert.Equal(10, gun.particleSys.emitted.Count);
        Assert.Equal(10, Played("Ping").Count);
        Assert.True(gun.muzzleSys.isPlaying);
        Assert.False(destruct.parts[0].activeSelf);                // ColumnHit reached the column: the tenth hit
        // DestroyImmediate removes the column within this step, so the next shot reaches the
        // player at z 6 instead.
        Object.DestroyImmediate(column);
        L.player.transform.position = new Vector3(10, 0, 6);
        Engine.RunFrames(1);
        gun.Fire();
        Assert.True(pm._isDead);
        Assert.Single(Played("Hit"));
        gunObj.transform.rotation = Quaternion.Euler(-90, 0, 0);   // at the sky: flash and sound only
        gun.Fire();
        // Twelve Bangs come from the ten column shots, the kill shot and the sky shot; the
        // StartMenu call added none. That is eleven Pings, one fewer than the Bangs.
        Assert.Equal(12, Played("Bang").Count);
        Assert.Equal(11, Played("Ping").Count);

        var gunner = Level.Box("Gunner", new Vector3(20, 1, 0), Vector3.one, true);
        var death = gunner.AddComponent<MachineGunnerDeath>();
        death.rotateFSM = gunner.AddComponent<PlayMakerFSM>();
        death.gunRagdoll = GameObject.CreatePrefab("Gun Ragdoll");
        death.ragDoll = GameObject.CreatePrefab("Gunner Ragdoll");
        death.gunBehaviour = Level.Make("Gun", gunner.transform);
        death.gunnerModel = Level.Make("Model", gunner.transform);
        var ik = death.gunnerModel.AddComponent<MachineGunner_IK>();  // beside the animator, which calls it
        ik.animator = death.gunnerModel.AddComponent<Animator>();
        ik.handleL = Level.Make("Handle L", null, new Vector3(19, 1, 0)).transform;
        ik.handleR = Level.Make("Handle R", null, new Vector3(21, 1, 0)).transform;
        Engine.RunFrames(2);
        // The right-hand IK goal is the right handle's position at full weight, and the head looks
        // at the player.
        Assert.Equal((new Vector3(21, 1, 0), 1f), (ik.animator.IK(AvatarIKGoal.RightHand).pos, ik.animator.IK(AvatarIKGoal.RightHand).pw));
        Assert.Equal(L.player.transform.position, ik.animator.lookAtPosition);
        // A KillLayer-tagged rock dropped from y 4 onto the gunner's trigger kills it within a
        // second. Its rotate FSM, gun and model switch off, and one ragdoll copy is spawned.
        var kill = Level.Box("Falling Rock", new Vector3(20, 4, 0), Vector3.one);
        kill.tag = "KillLayer";
        kill.AddComponent<Rigidbody>();
        Engine.RunSeconds(1f);
        Assert.False(death.rotateFSM.enabled || death.gunBehaviour.activeSelf || death.gunnerModel.activeSelf);
        Assert.Single(Engine.Objects, o => o.name == "Gunner Ragdoll(Clone)");
        pm.Respawn();
        // Respawn also restores the gunner, turning back on what its death switched off.
        Assert.True(death.rotateFSM.enabled && death.gunBehaviour.activeSelf && death.gunnerModel.activeSelf);
    }
}
