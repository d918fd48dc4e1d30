/*
 * Steps the player on and off switches and triggers in the test engine and checks their events,
 * sounds, tweened meshes and objects turned on or off, along with what a respawn restores. The
 * button section runs in order: plain presses, a first silent release, later audible releases,
 * then toggle mode released only by pm.Respawn. The wall, trigger, pusher and column sections
 * follow on the same booted scene, and the gate and column sections also check what Respawn puts
 * back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ButtonTests : Scene
{
    [Fact]
    public void J27_ButtonsWallsAndTriggers()
    {
        Boot(3);
        var button = Level.Box("Button", new Vector3(5, 0.5f, 0), new Vector3(2, 1, 2), true);
        var sw = button.AddComponent<Obstacle_ButtonSwitch>();
        sw.buttonMesh = Level.Make("Button Mesh", button.transform).transform;
        // The mesh starts at scale 100, and a full press flattens z to 1, so the press depth can
        // be read from z.
        sw.buttonMesh.localScale = Vector3.one * 100f;
        sw.clip = Level.Clip("Press"); sw.clip2 = Level.Clip("Release");
        int presses = 0, releases = 0;
        sw.eventPress.AddListener(() => presses++);
        sw.eventRelease.AddListener(() => releases++);
        Engine.RunFrames(1);
        L.player.transform.position = new Vector3(5, 0, 0);       // step on it
        Engine.RunFrames(1);
        Assert.Equal(1, presses);
        Assert.Single(Played("Press"));
        Engine.RunSeconds(0.12f);
        // About 0.12 s after pressing, z sits near the middle of the 100 to 1 travel, at around
        // 50.
        Assert.InRange(sw.buttonMesh.localScale.z, 40f, 60f);      // halfway down, linear
        Engine.RunSeconds(0.2f);
        Assert.Equal(new Vector3(100, 100, 1), sw.buttonMesh.localScale);
        L.player.transform.position = new Vector3(0, 0, 0);       // step off: back up, silent the first time
        Engine.RunSeconds(0.1f);
        Assert.Equal(1, releases);
        Assert.Empty(Played("Release"));
        // The mesh is back at full scale within 0.1 s of stepping off.
        Assert.Equal(Vector3.one * 100f, sw.buttonMesh.localScale);
        L.player.transform.position = new Vector3(5, 0, 0);
        Engine.RunFrames(2);
        L.player.transform.position = new Vector3(0, 0, 0);
        Engine.RunFrames(2);
        // The second step-off, two frames after stepping on, plays Release once.
        Assert.Single(Played("Release"));                          // later resets play it
        sw.toggle = true;                                          // toggle: stays down until a respawn
        L.player.transform.position = new Vector3(5, 0, 0);
        Engine.RunFrames(2);
        L.player.transform.position = new Vector3(0, 0, 0);
        Engine.RunSeconds(0.4f);
        // In toggle mode, stepping off leaves the mesh flat at z 1.
        Assert.Equal(1f, sw.buttonMesh.localScale.z);
        pm.Respawn();
        // The respawn counts as the third release, after the two step-offs.
        Assert.Equal(3, releases);
        Engine.RunSeconds(0.1f);
        Assert.Equal(100f, sw.buttonMesh.localScale.z);

        var wallObj = new GameObject("Wall Switch");
        // The object is inactive while wiring, so the wall script's start-up runs at
        // SetActive(true) with its positions and wall set.
        wallObj.SetActive(false);
        var wall = wallObj.AddComponent<Wall_ButtonPress>();
        wall.wall = Level.Box("Wall", new Vector3(9, 9, 9), Vector3.one).transform;
        wall.positions = new[] { Level.Make("Rest", null, new Vector3(-5, 0, 0)).transform, Level.Make("Open", null, new Vector3(-5, 4, 0)).transform };
        wall.moveSpeed = 1f;
        wall.clip = Level.Clip("Grind");
        wallObj.SetActive(true);
        // Start-up moves the wall to positions[0], even though the box was built at (9, 9, 9).
        Near(new Vector3(-5, 0, 0), wall.wall.position);           // starts at the resting point
        wall.MoveWall(1);
        Engine.RunSeconds(0.5f);
        wall.MoveWall(0);                                          // a new move kills the running one
        Engine.RunSeconds(1.05f);
        // 1.05 s is enough for the wall to come back to rest from the half-second move toward
        // Open.
        Near(new Vector3(-5, 0, 0), wall.wall.position);
        wall.MoveWall(5);                                          // past the list: ignored
        wall.MoveWall(1);
        Engine.RunSeconds(0.3f);
        wall.PlayAudio(1);
        // The sound plays at the chosen position's point, not at the wall.
        Near(new Vector3(-5, 4, 0), Played("Grind").Single().position);
        wall.ResetWall();                                          // two frames later, back at rest
        Engine.RunFrames(1);
        // One frame after ResetWall the wall is still off its resting height.
        Assert.NotEqual(0f, wall.wall.position.y);
        DG.Tweening.DOTween.Kill(wall.wall);
        Engine.RunFrames(1);
        // Even with the wall's tweens killed, the second frame puts it back at rest.
        Near(new Vector3(-5, 0, 0), wall.wall.position);

        var gate = Level.Box("Gate Trigger", new Vector3(-10, 1, 5), new Vector3(2, 2, 2), true);
        var got = gate.AddComponent<GameObjectTrigger>();
        got.obj = new[] { new GameObject("Bridge") };
        got.obj[0].SetActive(false);
        var rock = Level.Box("Rock", new Vector3(-10, 5, 5), Vector3.one * 0.5f);
        rock.AddComponent<Rigidbody>();                            // anything entering turns them on
        Engine.RunSeconds(1f);
        // The falling rock enters the gate trigger within the second and turns the bridge on.
        Assert.True(got.obj[0].activeSelf);
        pm.Respawn();
        // Respawn turns the gate's objects back off.
        Assert.False(got.obj[0].activeSelf);
        var ext = new GameObject("External").AddComponent<GameObjectTriggerExternal>();
        ext.obj = new[] { new GameObject("Lamp") };
        ext.ObjectsOff();
        Assert.False(ext.obj[0].activeSelf);
        ext.ObjectsOn();
        Assert.True(ext.obj[0].activeSelf);
        var pusher = new GameObject("Pusher").AddComponent<Obstacle_Pusher>();
        pusher.clip = Level.Clip("Thump");
        pusher.transform.position = new Vector3(1, 2, 3);
        Engine.RunFrames(1);
        pusher.PlaySound();
        // The sound plays at the pusher's own position.
        Near(new Vector3(1, 2, 3), Played("Thump").Single().position);

        var column = new GameObject("Column").AddComponent<Obstacle_Column_Destructable>();
        column.parts = Enumerable.Range(0, 3).Select(i => Level.Make("Part " + i, column.transform)).ToArray();
        column.parts[1].SetActive(false); column.parts[2].SetActive(false);
        column.partSys = Level.Make("Dust", column.transform).AddComponent<ParticleSystem>();
        column.clip = Level.Clip("Crack");
        Engine.RunFrames(1);
        for (int i = 0; i < 9; i++) column.ColumnHit();
        Assert.True(column.parts[0].activeSelf);
        column.ColumnHit();                                        // the tenth hit: next part
        // Nine hits leave the first part active. The tenth hides it and shows the next, plays
        // Crack once and starts the dust.
        Assert.Equal(new[] { false, true, false }, column.parts.Select(p => p.activeSelf));
        Assert.Single(Played("Crack"));
        Assert.True(column.partSys.isPlaying);
        for (int i = 0; i < 20; i++) column.ColumnHit();
        // Twenty more hits are two further steps of ten: the first moves from part 1 to part 2,
        // and the second hides part 2, leaving none shown.
        Assert.True(column.parts.All(p => !p.activeSelf));
        pm.Respawn();
        // Respawn shows only the first part again.
        Assert.Equal(new[] { true, false, false }, column.parts.Select(p => p.activeSelf));
    }
}
