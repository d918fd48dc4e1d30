/*
 * Covers two visual systems of the player. StyleTests applies a PlayerStyleData through a
 * CharacterSwap and checks the mesh, material, movement numbers and sparkle on the live body, then
 * on a ragdoll made after the swap. It also checks a Player_MaterialSwap that repaints child
 * renderers. ShadowTests builds several kinds of blob shadow and checks their placement, fade,
 * scale and tilt, which come from raycasts, FSM variables or a light source.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StyleTests : Scene
{
    [Fact]
    public void J24_CharacterStyle()
    {
        Boot();
        var style = ScriptableObject.CreateInstance<PlayerStyleData>();
        var mesh = new Mesh { name = "Knight" };
        var mat = new Material { name = "Gold" };
        Level.Set(style, "playerModel", mesh);
        Level.Set(style, "playerMat", mat);
        // The five movement numbers are all different, so the tuple assert below shows each one
        // landed in its own controller field.
        Level.Set(style, "jumpPower", 12f);
        Level.Set(style, "acceleration", 70f);
        Level.Set(style, "deceleration", 20f);
        Level.Set(style, "speed", 8f);
        Level.Set(style, "airSpeed", 4f);
        Level.Set(style, "useSparkle", true);
        var swap = new GameObject("Statue").AddComponent<CharacterSwap>();
        swap.characterStyle = style;
        // One frame lets the swap component start; the sparkle check before SwapCharacter shows
        // the booted style has none.
        Engine.RunFrames(1);
        Assert.False(pm.sparkleFX.isPlaying);                      // the default style has no sparkle
        swap.SwapCharacter();
        var body = L.rig.GetComponentInChildren<SkinnedMeshRenderer>();
        Assert.Same(mesh, body.sharedMesh);
        Assert.Same(mat, body.sharedMaterial);
        Assert.Equal((12f, 70f, 20f, 8f, 4f), (L.controller.jumpSpeed, L.controller.acceleration, L.controller.deceleration, L.controller.moveSpeed, L.controller.airMoveSpeed));
        Assert.True(pm.sparkleFX.isPlaying);
        Assert.Same(style, pm.currentCharacter);

        // The ragdoll is made after the swap, and after one frame its body must carry the same
        // mesh and material.
        pm.KillPlayerRagdoll();                                    // the ragdoll wears the current style
        Engine.RunFrames(1);
        var ragdollBody = pm._ragdollInstance.GetComponentInChildren<SkinnedMeshRenderer>();
        Assert.Same(mesh, ragdollBody.sharedMesh);
        Assert.Same(mat, ragdollBody.sharedMaterial);

        pm.Respawn();
        // Swapping back to the default style turns the sparkle off again.
        pm.SwapCharacter(L.defaultStyle);
        Assert.False(pm.sparkleFX.isPlaying);

        var ghost = new GameObject("Ghost");
        // Three child renderers make sure the swap reaches every child, not just the first.
        var parts = Enumerable.Range(0, 3).Select(i => Level.Make("Part " + i, ghost.transform).AddComponent<MeshRenderer>()).ToArray();
        var ms = ghost.AddComponent<Player_MaterialSwap>();
        ms.swapMat = new Material { name = "Glass" };
        Engine.RunFrames(1);
        ms.SwapMaterial();
        Assert.All(parts, p => Assert.Same(ms.swapMat, p.sharedMaterial));
    }
}

public class ShadowTests : Scene
{
    /// <summary>
    /// Returns the renderer and hands out its GameObject, so a shadow script can be added to that
    /// same object.
    /// </summary>
    static MeshRenderer Blob(string name, out GameObject g) { g = new GameObject(name); return g.AddComponent<MeshRenderer>(); }

    [Fact]
    public void J25_BlobShadowsAndSurfaceAlignment()
    {
        Boot();
        // The mask leaves out the player layer, so rays from the origin reach the ground instead
        // of the player.
        int mask = Physics.DefaultRaycastLayers & ~(1 << Level.PlayerLayer);
        var origin = Level.Make("Origin", null, new Vector3(-10, 1.5f, 0)).transform;
        var simple = Blob("Simple Shadow", out var sg).gameObject.AddComponent<ShadowScript_Simple>();
        simple.shadowRend = sg.GetComponent<MeshRenderer>();
        simple.rayOrigin = origin; simple.mask = mask;
        Engine.RunFrames(1);
        Near(new Vector3(-10, 0.1f, 0), sg.transform.position);    // on the hit with the offset
        var block = new MaterialPropertyBlock();
        simple.shadowRend.GetPropertyBlock(block);
        // Alpha and scale both come to 0.75, which matches 1 - 1.5 / 6 at this height.
        Assert.Equal(0.75f, block.GetColor("_MainColor").a, 3);    // distance 1.5 of 6
        Assert.Equal(0.75f, sg.transform.localScale.x, 3);
        // The box's top face sits at y 0, level with the ground, so only the tilt changes.
        var slope = Level.Box("Slope", new Vector3(-10, -0.5f, 0), new Vector3(4, 1, 4));
        slope.transform.rotation = Quaternion.Euler(0, 0, 20);
        Engine.RunFrames(1);
        Near(slope.transform.up, sg.transform.up);                 // tilted to the normal
        origin.position = new Vector3(100, 1.5f, 0);               // nothing below: parked
        Engine.RunFrames(1);
        Near(new Vector3(0, 5000, 0), sg.transform.position);
        // The slope is removed and the origin moved back so the next shadow starts from the flat
        // ground case.
        Object.DestroyImmediate(slope);
        origin.position = new Vector3(-10, 1.5f, 0);

        var pos = Blob("Positioned Shadow", out var pg).gameObject.AddComponent<ShadowScript_Positioned>();
        pos.shadowRend = pg.GetComponent<MeshRenderer>();
        pos.shadowTransform = Level.Make("Stretch", pg.transform).transform;
        pos.rayOrigin = origin; pos.mask = mask; pos.rayWidth = 0.3f;
        var setter = new GameObject("Shadow Light").AddComponent<SetShadowLightSource>();
        // No light source is set yet, so this scale and rotation act as the defaults the
        // positioned shadow shows.
        setter.shadowScale = 1.5f; setter.shadowRot = 40f;
        Engine.RunFrames(2);
        Near(new Vector3(-10, 0.1f, 0), pg.transform.position);    // sphere then ray
        Assert.Equal(1.5f, pos.shadowTransform.localScale.z, 3);    // the default length and rotation
        Assert.Equal(40f, pos.shadowTransform.localEulerAngles.y, 2);
        setter.lightSource = Level.Make("Lamp", null, new Vector3(-10, 4, 5)).transform;
        Engine.RunFrames(2);
        Assert.Same(setter.lightSource, pm.currentLightSource);
        Assert.Equal(0f, Mathf.DeltaAngle(0, pos.shadowTransform.localEulerAngles.y), 1);   // turned toward the light
        // The stretch length maps the distance to the light from 0 to 10 m onto 0.5 to 2; here
        // about 6.34 m gives about 1.45, and the light at +z turns the shadow to 0 degrees.
        Assert.Equal(Mathf.Lerp(0.5f, 2f, Vector3.Distance(pg.transform.position, setter.lightSource.position) / 10f), pos.shadowTransform.localScale.z, 2);

        var fsmShadow = Blob("FSM Shadow", out var fg).gameObject.AddComponent<ShadowScript>();
        fsmShadow.shadowRend = fg.GetComponent<MeshRenderer>();
        fsmShadow.raycastFSM = fg.AddComponent<PlayMakerFSM>();
        // This shadow reads its hit from FSM variables: hitDist 3 gives scale 0.5 (1 - 3 / 6, as
        // for the simple shadow), and hitNorm turns its up to +x.
        fsmShadow.raycastFSM.FsmVariables.GetFsmVector3("hitNorm").Value = Vector3.right;
        fsmShadow.raycastFSM.FsmVariables.GetFsmFloat("hitDist").Value = 3f;
        Engine.RunFrames(1);
        Near(Vector3.right, fg.transform.up);
        Assert.Equal(0.5f, fg.transform.localScale.x, 3);

        var stat = new GameObject("Static").AddComponent<ShadowStatic>();
        stat.shadow = new GameObject("Static Shadow").transform;
        stat.transform.position = new Vector3(5, 3, 5);
        stat.shadowOffset = new Vector3(0, 0.05f, 0); stat.mask = mask;
        // Both objects cast down from (5, 3, 5) onto the ground top at y 0, giving distance 3 and
        // an upward normal, and the static shadow rests at its 0.05 offset.
        var align = new GameObject("Aligner").AddComponent<MatchSurfaceNormal>();
        align.transform.position = new Vector3(5, 3, 5); align.mask = mask;
        Engine.RunFrames(1);
        Near(new Vector3(5, 0.05f, 5), stat.shadow.position);
        Assert.Equal(3f, align.distance, 3);
        Near(Vector3.up, align.normal);
    }
}
