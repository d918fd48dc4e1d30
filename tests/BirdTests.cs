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
        Engine.RunFrames(1);
        Assert.Equal(6, flock.boids.Count);
        Assert.Equal(6, flockObj.transform.childCount);
        Vector3 centre() => flock.boids.Aggregate(Vector3.zero, (s, b) => s + b.position) / 6f;
        Vector3 start = flock.boids[0].position;
        Engine.RunFrames(1);
        Assert.Equal(0.1f, Vector3.Distance(start, flock.boids[0].position), 3);   // speed 0.1 along the heading
        Near(flock.boids[0].position, flock.boids[0].pairedInstance.transform.position);
        var hunter = Level.Make("Hunter", null, new Vector3(200, 0, 0)).transform;
        flock.overridePosition = hunter;                           // all steer toward the target
        float before = Vector3.Distance(centre(), hunter.position);
        Engine.RunFrames(200);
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
        Engine.RunFrames(1);
        Assert.Equal("0/10", manager.displayText.text);
        var first = rings[0].parentObj.transform;
        Assert.Equal(5, first.childCount);                          // four billboards and the collider
        Near(new Vector3(0, 3, 0), first.GetChild(2).localPosition);   // 90 degrees round at the radius
        Assert.Equal(new Vector3(6, 0.25f, 6), rings[0].colliderRing.transform.localScale);
        foreach (var r in rings) r.CollectRing();
        Assert.Equal("10/10", manager.displayText.text);
        Assert.Equal(1, finished);
        rings[0].CollectRing();
        Assert.Equal(1, finished);                                  // fires once

        var crash = new GameObject("Bird Crash").AddComponent<Bird_KillScript>();
        crash.clip = Level.Clip("Crash");
        Engine.RunFrames(2);                                        // the player is grounded: one crash
        Assert.True(pm._isDead);
        Assert.Single(Played("Crash"));
        Engine.RunSeconds(1f);
        pm.Respawn();                                               // unlocked on Respawn
        Engine.RunFrames(3);
        Assert.True(pm._isDead);
        Assert.Equal(2, Played("Crash").Count);
        Engine.RunSeconds(1f);
        crash.enabled = false;
        pm.Respawn();
        crash.gameObject.AddComponent<SphereCollider>();
        crash.gameObject.AddComponent<Rigidbody>().useGravity = false;
        crash.transform.position = new Vector3(40, 5, 40);
        var rock = Level.Box("Kill Rock", new Vector3(40, 7, 40), Vector3.one);
        rock.tag = "KillLayer";
        rock.AddComponent<Rigidbody>();
        Engine.RunSeconds(1f);                                      // a KillLayer hit kills
        Assert.True(pm._isDead);
    }
}
