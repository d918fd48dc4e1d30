/*
 * Checks the engine rules that the game tests lean on, using a Probe behaviour that writes each
 * message it receives into a shared static log. Each test clears the log first and then compares
 * exact sequences against it. The cases cover message order and deferred destroy, coroutine
 * timing, Instantiate remapping references into the copy, and raycasts, sphere casts and trigger
 * enter and exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>The engine rules the jobs rest on: message order, coroutines, destroy, Instantiate, physics.</summary>
public class EngineTests : Scene
{
    /// <summary>
    /// Static, so entries outlive a test unless that test clears the list first.
    /// </summary>
    public static readonly List<string> log = new List<string>();

    class Probe : MonoBehaviour
    {
        public string label = "p";
        public UnityEvent onThing;
        public List<int> numbers;
        public Rigidbody body;
        void Awake() => log.Add(label + ".Awake");
        void OnEnable() => log.Add(label + ".OnEnable");
        void Start() => log.Add(label + ".Start");
        void Update() => log.Add(label + ".Update");
        void LateUpdate() => log.Add(label + ".LateUpdate");
        void OnDisable() => log.Add(label + ".OnDisable");
        void OnDestroy() => log.Add(label + ".OnDestroy");
        void OnTriggerEnter(Collider c) => log.Add(label + ".Enter " + c.name);
        void OnTriggerExit(Collider c) => log.Add(label + ".Exit " + c.name);
        /// <summary>
        /// Waits 0.1 s and logs the frame count, then yields to Nested, which waits one more frame.
        /// So wait.end is logged only after the nested routine has finished.
        /// </summary>
        public IEnumerator Wait()
        {
            log.Add("wait.begin");
            yield return new WaitForSeconds(0.1f);
            log.Add("wait.seconds " + Time.frameCount);
            yield return Nested();
            log.Add("wait.end");
        }
        IEnumerator Nested() { yield return null; log.Add("nested " + Time.frameCount); }
    }

    [Fact]
    public void Messages_follow_Unity_order_and_destroy_reads_as_null()
    {
        log.Clear();
        var g = new GameObject("A");
        var p = g.AddComponent<Probe>();
        // AddComponent runs Awake and OnEnable at once. Start, Update and LateUpdate wait for the
        // next frame.
        Assert.Equal(new[] { "p.Awake", "p.OnEnable" }, log);
        Assert.NotNull(p.onThing);                     // inspector defaults
        Assert.NotNull(p.numbers);
        Engine.RunFrames(1);
        Assert.Equal(new[] { "p.Awake", "p.OnEnable", "p.Start", "p.Update", "p.LateUpdate" }, log);
        log.Clear();
        g.SetActive(false);
        p.enabled = false;
        g.SetActive(true);                             // disabled behaviour: no OnEnable
        // Deactivating logs OnDisable. Reactivating while the behaviour is disabled logs nothing.
        // Enabling it then logs OnEnable, and the destroy at frame end logs OnDisable before
        // OnDestroy.
        Assert.Equal(new[] { "p.OnDisable" }, log);
        p.enabled = true;
        Object.Destroy(g);
        Assert.True(p);                                // deferred to the end of the frame
        Engine.RunFrames(1);
        Assert.Equal(new[] { "p.OnDisable", "p.OnEnable", "p.Update", "p.LateUpdate", "p.OnDisable", "p.OnDestroy" }, log);
        // A destroyed object tests false and compares equal to null through the engine's
        // overloaded operators.
        Assert.False(p);
        Assert.True(p == null);
    }

    [Fact]
    public void Coroutines_wait_for_seconds_and_nested_routines()
    {
        log.Clear();
        var p = new GameObject("C").AddComponent<Probe>();
        p.StartCoroutine(p.Wait());
        Assert.Contains("wait.begin", log);
        // Frames are 0.02 s apart, so four frames fall short of the 0.1 s wait and the fifth one
        // ends it.
        Engine.RunFrames(4);                           // 0.08 s
        Assert.DoesNotContain(log, l => l.StartsWith("wait.seconds"));
        Engine.RunFrames(1);
        Assert.Contains("wait.seconds 4", log);
        Engine.RunFrames(1);
        Assert.Contains("nested 5", log);
        Assert.Contains("wait.end", log);
        // Stopping the routine right after it starts leaves it at its first wait, so no second
        // wait.seconds entry appears.
        var c = p.StartCoroutine(p.Wait());
        p.StopCoroutine(c);
        Engine.RunFrames(10);
        Assert.Single(log, l => l.StartsWith("wait.seconds"));
    }

    [Fact]
    public void Instantiate_points_inner_references_at_the_copies()
    {
        log.Clear();
        var prefab = GameObject.CreatePrefab("Prefab");
        var probe = prefab.AddComponent<Probe>();
        probe.body = new GameObject("Body").AddComponent<Rigidbody>();
        probe.body.transform.SetParent(prefab.transform);
        var outside = new GameObject("Outside");
        Engine.RunFrames(1);
        Assert.Empty(log);                             // a prefab never runs
        var copy = Object.Instantiate(prefab, new Vector3(1, 2, 3), Quaternion.identity);
        var cp = copy.GetComponent<Probe>();
        Assert.Equal("Prefab(Clone)", copy.name);
        Assert.NotSame(probe.body, cp.body);
        // The child body on the copy belongs to the copy's hierarchy. Sitting at the child's local
        // origin, it lands at the spawn point (1, 2, 3).
        Assert.Same(copy.transform, cp.body.transform.parent);
        // The list on the copy is a separate instance, not the prefab's.
        Assert.NotSame(probe.numbers, cp.numbers);
        Near(new Vector3(1, 2, 3), cp.body.transform.position);
        Assert.Equal(new[] { "p.Awake", "p.OnEnable" }, log);
    }

    [Fact]
    public void Raycasts_hit_the_nearest_box_in_the_mask_and_triggers_enter_and_exit()
    {
        log.Clear();
        var near = Level.Box("Near", new Vector3(0, 0, 5), Vector3.one * 2);
        var far = Level.Box("Far", new Vector3(0, 0, 10), Vector3.one * 2);
        Assert.True(Physics.Raycast(Vector3.zero, Vector3.forward, out RaycastHit hit, 100f));
        Assert.Same(near.GetComponent<Collider>(), hit.collider);
        // The 2-unit box centred at z 5 spans z 4 to 6, so a ray from the origin meets it at
        // distance 4 with the normal facing back.
        Assert.Equal(4f, hit.distance, 3);
        Near(Vector3.back, hit.normal);
        near.layer = 3;
        // With the near box on layer 3 and layer 3 masked out, the ray reaches the far box. A
        // 3-unit ray stops short of both boxes.
        Assert.True(Physics.Raycast(Vector3.zero, Vector3.forward, out hit, 100f, ~(1 << 3)));
        Assert.Same(far.transform, hit.transform);
        Assert.False(Physics.Raycast(Vector3.zero, Vector3.forward, 3f));
        // A radius-1 sphere swept from x 1.8 still overlaps the near box, whose side lies at x 1.
        Assert.True(Physics.SphereCast(new Vector3(1.8f, 0, 0), 1f, Vector3.forward, out hit, 100f));
        Assert.Same(near.transform, hit.transform);

        var zone = Level.Box("Zone", new Vector3(0, 0, 20), Vector3.one * 2, true);
        zone.AddComponent<Probe>().label = "zone";
        var mover = new GameObject("Mover");
        mover.AddComponent<SphereCollider>();
        var rb = mover.AddComponent<Rigidbody>();
        rb.useGravity = false;
        mover.transform.position = new Vector3(0, 0, 16);
        rb.velocity = new Vector3(0, 0, 10);
        // At 10 units per second, the mover goes from z 16 to z 24 in 40 frames (0.8 s). That
        // carries it through the zone spanning z 19 to 21, so enter and then exit fire.
        Engine.RunFrames(40);
        Assert.Contains("zone.Enter Mover", log);
        Assert.Contains("zone.Exit Mover", log);
        Assert.True(log.IndexOf("zone.Enter Mover") < log.IndexOf("zone.Exit Mover"));
    }
}
