/*
 * Fires pooled cannonballs and boulders and then checks their scale, launch velocity, landing,
 * explosions, sounds and return to the pool. The same three pools are shared across all shots in a
 * test, so which slot a shot takes depends on what earlier shots left active. The second test also
 * checks the ballistic solver on fixed numbers. There, fts.solve_ballistic_arc returns how many
 * launch vectors reach the target, low arc first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CannonTests : Scene
{
    [Fact]
    public void J26_CannonsPoolsAndExplosions()
    {
        Boot(3);
        var cannonObj = new GameObject("Cannon");
        cannonObj.transform.position = new Vector3(-15, 1, 40);
        cannonObj.transform.rotation = Quaternion.Euler(45, 0, 0);    // up axis tilted toward +z
        var cannon = cannonObj.AddComponent<Obstacle_Cannon>();
        cannon.spawnPoint = cannonObj.transform;
        cannon.fireForce = 8f;
        cannon.overrideScale = 2f;
        cannon.fireClip = Level.Clip("Fire");
        Engine.RunFrames(1);
        // The first shot takes objectPool[0]. It must be active, scaled by overrideScale 2 and
        // launched along the spawn point's up axis at fireForce 8.
        cannon.FireCannonball();
        var ball = L.cannonballPool.objectPool[0];
        Assert.True(ball.activeSelf);
        Assert.Equal(Vector3.one * 2f, ball.transform.localScale);
        Near(cannonObj.transform.up * 8f, ball.GetComponent<Rigidbody>().velocity);
        Assert.Single(Played("Fire"));
        bool landed = false;
        // Runs at most 150 frames. The ball counts as landed once it is deactivated, and the loop
        // stops there so the explosion is checked right after landing.
        for (int i = 0; i < 150 && !landed; i++) { Engine.RunFrames(1); landed = !ball.activeSelf; }
        Assert.True(landed);                                        // it flew, hit the ground and went back
        // The explosion taken from its pool must sit more than one unit past the cannon's z of 40
        // and near the ground, which fits a shot tilted toward +z.
        var boom = L.explosionPool.objectPool[0];
        Assert.True(boom.activeSelf);
        Assert.True(boom.transform.position.z > 41f && boom.transform.position.y < 1.5f);
        Assert.Single(Played("Boom"));

        // Three shots succeed and the fourth finds no free ball. It logs the error and a pool
        // warning and plays no sound, so Fire totals 1 + 3 = 4.
        cannon.FireCannonball(); cannon.FireCannonball(); cannon.FireCannonball();
        cannon.FireCannonball();                                    // the pool is used up: skipped
        Assert.Contains(Debug.logs, l => l.message == "No Free Cannon Balls");
        Assert.Contains(Debug.logs, l => l.type == LogType.Warning && l.message.Contains("has not enough objects in pool"));
        Assert.Equal(4, Played("Fire").Count);

        // A box of size 3 is placed on ball 1's current position. DestroyObstacles needs two
        // frames, and the box is destroyed afterwards so it cannot catch later shots.
        var killer = Level.Box("Obstacle Killer", L.cannonballPool.objectPool[1].transform.position, Vector3.one * 3, true);
        killer.AddComponent<DestroyObstacles>();
        Engine.RunFrames(2);                                        // ObjectKill sent up from the obstacle
        Assert.False(L.cannonballPool.objectPool[1].activeSelf);
        Object.DestroyImmediate(killer);

        cannon.projType = Obstacle_Cannon.ProjectileType.Boulder;
        // With overrideScale 0 the boulder keeps unit scale. The -60 tilt points the spawn point's
        // up axis toward -z.
        cannon.overrideScale = 0;
        cannonObj.transform.rotation = Quaternion.Euler(-60, 0, 0);
        cannon.FireCannonball();
        var boulder = L.boulderPool.objectPool[0];
        Assert.Equal(Vector3.one, boulder.transform.localScale);
        Engine.RunSeconds(1.5f);
        // Each bounce is recorded on the boulder's AudioSource. The first volume must lie between
        // 0.1 and 1.
        var bounce = boulder.GetComponent<AudioSource>().played;
        Assert.NotEmpty(bounce);                                    // louder for a harder hit
        Assert.InRange(bounce[0].volume, 0.1f, 1f);
        // The pit is tagged KillLayer. Dropping the boulder onto it must, within 30 frames, leave
        // it inactive with zero velocity.
        var pit = Level.Box("Pit", new Vector3(30, 1, 0), new Vector3(4, 0.5f, 4));
        pit.tag = "KillLayer";
        boulder.transform.position = new Vector3(30, 2, 0);
        Engine.RunFrames(30);
        Assert.False(boulder.activeSelf);                           // back to the pool, still
        Assert.Equal(Vector3.zero, boulder.GetComponent<Rigidbody>().velocity);

        // The crate starts 2 above the zone's centre, well inside radius 10. After 0.5 s it must
        // be moving up or still above 4.5, either of which shows the push.
        var zoneObj = Level.Box("Blast", new Vector3(10, 3, 10), Vector3.one * 2);
        var zone = zoneObj.AddComponent<ExplosionZone>();
        zone.force = 200f; zone.radius = 10f;
        var crate = Level.Box("Crate", new Vector3(10, 5, 10), Vector3.one);
        var crateRb = crate.AddComponent<Rigidbody>();
        Engine.RunSeconds(0.5f);                                    // falls onto it and is pushed away
        Assert.True(crateRb.velocity.y > 0 || crate.transform.position.y > 4.5f);

        var anim = new GameObject("Explosion FX").AddComponent<ExplosionAnimEvents>();
        anim.targetRend = anim.gameObject.AddComponent<MeshRenderer>();
        anim.emissionMaps = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
        Engine.RunFrames(1);
        // Map2 must put the second texture, emissionMaps[1], into the _EmissionTexture slot of the
        // renderer's property block.
        anim.Map2();
        var block = new MaterialPropertyBlock();
        anim.targetRend.GetPropertyBlock(block);
        Assert.Same(anim.emissionMaps[1], block.GetTexture("_EmissionTexture"));
        anim.DisableObject();
        Assert.False(anim.gameObject.activeSelf);
    }

    [Fact]
    public void The_ballistic_cannon_lands_its_ball_at_the_player_in_range()
    {
        Boot(3);
        var obj = new GameObject("Mortar");
        obj.transform.position = new Vector3(0, 3, 20);
        var mortar = obj.AddComponent<Obstacle_Cannon_Ballistic>();
        mortar.spawnPoint = obj.transform;
        mortar.fireForce = 15f;
        mortar.defaultTarget = Level.Make("Default Target", null, new Vector3(0, 0, 25)).transform;
        Engine.RunFrames(1);
        // The player is moved to (4, 0, 8) and two frames run so the mortar has the new position
        // before it fires.
        L.player.transform.position = new Vector3(4, 0, 8);
        Engine.RunFrames(2);
        mortar.FireCannonball();
        var ball = L.cannonballPool.objectPool[0];
        var v = ball.GetComponent<Rigidbody>().velocity;
        // The launch speed stays at fireForce 15; only the direction is solved to reach the
        // target.
        Assert.Equal(15f, v.magnitude, 2);
        Vector3 last = ball.transform.position;
        // last holds the position one frame before the ball was deactivated. Its horizontal miss
        // from (4, 8) must be under 1.2.
        for (int i = 0; i < 200 && ball.activeSelf; i++) { last = ball.transform.position; Engine.RunFrames(1); }
        Assert.False(ball.activeSelf);
        Assert.True(new Vector2(last.x - 4, last.z - 8).magnitude < 1.2f, last.ToString());   // it came down at the player

        // At z -40 the player is out of range, so the shot goes toward the default target at z 25
        // and its z velocity is positive.
        L.player.transform.position = new Vector3(0, 0, -40);       // out of range: the default target
        Engine.RunFrames(2);
        mortar.FireCannonball();
        v = L.cannonballPool.objectPool[0].GetComponent<Rigidbody>().velocity;
        Assert.True(v.z > 0);                                       // toward z 25, away from the player

        // At speed 20 a point 10 away on flat ground can be reached two ways. The low arc comes
        // back in low and must climb less than high.
        Assert.Equal(2, fts.solve_ballistic_arc(Vector3.zero, 20f, new Vector3(10, 0, 0), 9.81f, out Vector3 low, out Vector3 high));
        Assert.True(low.y < high.y);                                // the lower arc first
        // At speed 5 on flat ground the farthest reach is 5² / 9.81 ≈ 2.5, far short of 100, so
        // there is no solution.
        Assert.Equal(0, fts.solve_ballistic_arc(Vector3.zero, 5f, new Vector3(100, 0, 0), 9.81f, out _, out _));
        // With height 0 the range is v² / g = 400 / 9.81 ≈ 40.8.
        Assert.Equal(20f * 20f / 9.81f, fts.ballistic_range(20f, 9.81f, 0f), 1);
        // The target starts 10 away on x and moves at 3 on z. t = 10 / low.x is the flight time to
        // x 10, and low.z × t must equal the target's 3 × t drift.
        int n = fts.solve_ballistic_arc(Vector3.zero, 20f, new Vector3(10, 0, 0), new Vector3(0, 0, 3), 9.81f, out low, out _);
        Assert.True(n >= 1);                                        // leading a moving target
        float t = 10f / low.x;
        Assert.Equal(3f * t, low.z * t, 1);
    }
}
