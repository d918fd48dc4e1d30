/*
 * Builds skeleton enemies by hand and checks how they die, reset and move. A kill trigger scatters
 * a skeleton into free rigidbody bones, and a respawn puts it back at its spawner's start.
 * NavMeshActions answers arrival and navmesh queries. Skeleton() wires the colliders, FSM, agent,
 * shadow and two kinematic child bones, so the kill and reset asserts have parts to check on both
 * sides.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class SkeletonTests : Scene
{
    /// <summary>
    /// The bones start 1 m and 1.5 m up and 0.1 m forward, kinematic with their FSMs off, as on a
    /// living skeleton; the kill test expects both to flip.
    /// </summary>
    SkeletonScript Skeleton(Vector3 at)
    {
        var g = new GameObject("Skeleton");
        g.transform.position = at;
        g.tag = "Skeleton";
        g.AddComponent<Rigidbody>().isKinematic = true;
        var s = g.AddComponent<SkeletonScript>();
        s.anim = g.AddComponent<Animator>();
        s.agent = g.AddComponent<NavMeshAgent>();
        s.fsm = g.AddComponent<PlayMakerFSM>();
        var body = g.AddComponent<CapsuleCollider>();
        body.center = Vector3.up;
        s.col = body;
        s.col2 = g.AddComponent<SphereCollider>();
        s.col2.isTrigger = true;
        s.shadow = Level.Make("Shadow", g.transform);
        s.bones = Enumerable.Range(0, 2).Select(i =>
        {
            var bone = Level.Make("Bone " + i, g.transform, at + new Vector3(0, 1 + i * 0.5f, 0.1f));
            bone.AddComponent<SphereCollider>().radius = 0.1f;
            var rb = bone.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            bone.AddComponent<PlayMakerFSM>().enabled = false;
            return rb;
        }).ToArray();
        return s;
    }

    [Fact]
    public void J29_Skeletons()
    {
        Boot(3);
        var spawner = new GameObject("Spawner");
        // The spawner stays inactive until its skeleton list is filled, so the start position it
        // keeps is (-8, 0, 10).
        spawner.SetActive(false);
        var sk = Skeleton(new Vector3(-8, 0, 10));
        var sp = spawner.AddComponent<Obstacle_SkeleSpawner>();
        sp.skeletons = new[] { sk.gameObject };
        spawner.SetActive(true);                                   // start positions kept from Awake
        Engine.RunFrames(1);
        sk.transform.position = new Vector3(-8, 0, 14);            // it walked off

        // The trap is centred where the skeleton was moved, so it overlaps the skeleton within the
        // next two frames.
        var trap = Level.Box("Skele Trap", new Vector3(-8, 1, 14), new Vector3(2, 2, 2), true);
        var kt = trap.AddComponent<SkeletonKillTrigger>();
        kt.deathClip = Level.Clip("Rattle");
        kt.pitchMin = 0.8f; kt.pitchMax = 1.2f;
        Engine.RunFrames(2);
        // Exactly one Rattle play, with its pitch inside the 0.8 to 1.2 range set on the trigger.
        Assert.InRange(Played("Rattle").Single().pitch, 0.8f, 1.2f);
        Assert.False(sk.fsm.enabled || sk.anim.enabled || sk.agent.enabled || sk.col.enabled || sk.col2.enabled || sk.shadow.activeSelf);
        Assert.All(sk.bones, b => { Assert.Null(b.transform.parent); Assert.False(b.isKinematic); Assert.True(b.GetComponent<PlayMakerFSM>().enabled); });
        Assert.True(sk.bones[1].velocity.magnitude > 0.1f);       // blown apart
        // Ten more frames let the bones fly off before the respawn must pull them back.
        Engine.RunFrames(10);

        pm.Respawn();                                              // back inactive at the start, bones restored
        Assert.False(sk.gameObject.activeSelf);
        Near(new Vector3(-8, 0, 10), sk.transform.position);
        Assert.True(sk.fsm.enabled && sk.agent.enabled && sk.col.enabled && sk.shadow.activeSelf);
        Assert.All(sk.bones, b => { Assert.Same(sk.transform, b.transform.parent); Assert.True(b.isKinematic); });
        // Bone 1 returns to its built local offset of (0, 1.5, 0.1), not to where it landed.
        Near(new Vector3(0, 1.5f, 0.1f), sk.bones[1].transform.localPosition);
        sp.ActivateSkellies();
        Assert.True(sk.gameObject.activeSelf);

        var walker = new GameObject("Walker").AddComponent<NavMeshActions>();   // 6 m at 3 m/s, polled every frame as the graph does
        walker.agent = walker.gameObject.AddComponent<NavMeshAgent>();
        walker.agent.speed = 3;
        walker.agent.SetDestination(new Vector3(0, 0, 6));
        int arrivals = 0;
        // At 0.02 s frames, 120 frames are 2.4 s against a 2 s walk, so polls keep running after
        // arrival and must all answer false.
        for (int i = 0; i < 120; i++) { Engine.RunFrames(1); if (walker.AtEndOfPath()) arrivals++; }
        Assert.Equal(1, arrivals);                                 // one answer for one arrival

        var nav = sk.gameObject.AddComponent<NavMeshActions>();
        nav.agent = sk.agent;
        Vector3 onMesh = nav.FindPointOnNavMesh(new Vector3(3, 5, 3));
        Near(new Vector3(3, 0, 3), onMesh);                        // the top of the ground
        // With the ground gone there is no surface to sample, which the next two asserts rely on.
        Object.DestroyImmediate(L.ground);
        Vector3 nowhere = new Vector3(300, 5, 300);
        Assert.Equal(nowhere, nav.FindPointOnNavMesh(nowhere));    // nothing found: the input back
        Assert.Equal(Vector3.zero, nav.RandomNavmeshLocation(3f));
    }

    [Fact]
    public void NavMeshActions_reports_each_arrival_once()
    {
        Boot(3);
        var g = new GameObject("Walker");
        var agent = g.AddComponent<NavMeshAgent>();
        agent.speed = 5;
        var nav = g.AddComponent<NavMeshActions>();
        nav.agent = agent;
        nav.randomizeRadius = 1f;
        // The point stays within the 2 m radius given here (plus a small float margin) and keeps y
        // at 0.
        var p = nav.RandomizePoint(new Vector3(5, 0, 5), 2f);
        Assert.True(Vector3.Distance(p, new Vector3(5, 0, 5)) <= 2.01f && p.y == 0f);
        agent.SetDestination(new Vector3(4, 0, 0));                // an old destination: the new path replaces it
        nav.RandomizePath(new Vector3(0, 0, 4));
        Assert.True(agent.hasPath);
        Assert.False(nav.AtEndOfPath());
        // At 5 m/s the 4 m path takes 0.8 s, so 1.2 s is enough to arrive.
        Engine.RunSeconds(1.2f);
        Near(new Vector3(0, 0, 4), g.transform.position);
        Assert.True(nav.AtEndOfPath());
        // The second call right after arrival must be false, so each arrival is reported once.
        Assert.False(nav.AtEndOfPath());                            // once per arrival
    }
}
