/*
 * Checks lighting behaviours over fixed 0.02 s frames, so each expected number can be traced from
 * the frame counts given. The behaviours are LightFlicker stepping through letter patterns, the
 * intro area blending light data and setting the sky, the skybox image following the camera, and
 * several texture, rotation and mesh-color animators. SkyTests runs its steps in order on one
 * booted scene. Some steps, such as the second blend request, depend on state left by the one
 * before.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LightTests : Scene
{
    [Fact]
    public void LightFlicker_maps_letters_to_levels_in_built_in_and_custom_patterns()
    {
        Boot();
        var g = new GameObject("Torch");
        var light = g.AddComponent<Light>();
        var flicker = g.AddComponent<LightFlicker>();
        flicker.Reset();                                          // picks up the light on its object
        Assert.Same(light, flicker.targetLight);
        flicker.useBrightness = true;
        flicker.flickerType = LightFlickerVariety.Custom;
        flicker.customLightFlicker = "az";
        Engine.RunFrames(1);                                      // GLOB_RATE 8: 0.16 steps, still 'a'
        // With useBrightness on, 'a' gives intensity 0 and 'z' gives 25.
        Assert.Equal(0f, light.intensity);
        Engine.RunFrames(6);                                      // 1.12 steps: 'z'
        Assert.Equal(25f, light.intensity);
        flicker.flickerType = LightFlickerVariety.SlowStrobe;     // "aaaaaaaazzzzzzzz"
        Assert.Equal("aaaaaaaazzzzzzzz", LightFlicker.flickerTypes[(int)LightFlickerVariety.SlowStrobe]);
        // After eight frames the position is 1.28 steps, which is index 1 of the 16-letter
        // SlowStrobe pattern, an 'a'.
        Engine.RunFrames(1);
        Assert.Equal(0f, light.intensity);
    }
}

public class SkyTests : Scene
{
    [Fact]
    public void J23_LightingAndSky()
    {
        Boot();
        var dl = gm.directionalLight;
        var data = ScriptableObject.CreateInstance<DirectionLightData>();
        Level.Set(data, "lightRotation", new Vector3(0, 90, 0));
        Level.Set(data, "light1Col", Color.red);
        Level.Set(data, "light1Intensity", 3f);
        Level.Set(data, "light3Intensity", 2f);
        var area = L.introArea;
        area.lightData = data;
        area.blendTime = 1f;
        area.SetLighting();
        // A one-second blend toward intensity 3 is checked at its halfway point.
        Engine.RunSeconds(0.5f);
        float i1 = dl.lights[0].intensity;
        Assert.InRange(i1, 1.1f, 2.9f);                           // part way (default ease)
        var other = ScriptableObject.CreateInstance<DirectionLightData>();
        area.lightData = other;
        area.SetLighting();                                        // a blend mid-way is ignored
        Engine.RunSeconds(0.6f);
        // The first blend has finished by 1.1 s, applying the color, both intensities and the
        // 90-degree yaw.
        Assert.Equal(3f, dl.lights[0].intensity);
        Assert.Equal(Color.red, dl.lights[0].color);
        Assert.Equal(2f, dl.lights[2].intensity);
        Assert.Equal(90f, dl.transform.eulerAngles.y, 2);
        // With the first blend over, a new blend toward the unset data brings the first light down
        // to 0.
        area.SetLighting();                                        // now it runs
        Engine.RunSeconds(1.1f);
        Assert.Equal(0f, dl.lights[0].intensity);

        var tex = new Texture2D(4, 4);
        area.skyTex = tex;
        area.skyCol = Color.blue;
        area.SetSkybox();                                          // texture when set, tint always
        Assert.Same(tex, gm.skybox.texture);
        // Setting a texture leaves the material null, and the tint is applied a frame later.
        Assert.Null(gm.skybox.material);
        Engine.RunFrames(1);
        Assert.Equal(Color.blue, gm.skybox.color);

        L.sky.stepMultiplier = 10;                                 // uvRect from yaw and pitch in steps
        L.camera.transform.rotation = Quaternion.Euler(0, 170, 20);
        // 170 / 360 is 0.472. Times 10 that is 4.72, which is taken down to 4 and divided back to
        // 0.4.
        Engine.RunFrames(1);
        Assert.Equal(0.4f, gm.skybox.uvRect.x, 3);                // 170 of 360 = 0.47, stepped down
        Assert.Equal(-20f, Mathf.DeltaAngle(0, gm.skybox.rectTransform.localEulerAngles.z), 2);   // counter-rolled

        var g = new GameObject("Torch");
        var light = g.AddComponent<Light>();
        var rend = g.AddComponent<MeshRenderer>();
        var flicker = g.AddComponent<LightFlicker>();
        flicker.targetLight = light; flicker.lightRend = rend;
        flicker.useColor = true;
        flicker.colorGradient = new Gradient();
        flicker.colorGradient.SetKeys(new[] { new GradientColorKey(Color.black, 0), new GradientColorKey(Color.white, 1) }, new[] { new GradientAlphaKey(1, 0) });
        flicker.flickerType = LightFlickerVariety.Off;             // one letter: position 0 of 1
        Engine.RunFrames(1);
        // Position 0 samples the black end of the gradient, and that color reaches both the light
        // and the renderer's _MainColor in its property block.
        Assert.Equal(Color.black, light.color);
        var block = new MaterialPropertyBlock();
        rend.GetPropertyBlock(block);
        Assert.Equal(Color.black, block.GetColor("_MainColor"));

        var scroller = new GameObject("Scroll");
        var sr = scroller.AddComponent<MeshRenderer>();
        var pss = scroller.AddComponent<PSX_Skybox_Scroll>();
        pss.rend = sr; pss.scrollX = 1; pss.animCurve = AnimationCurve.Linear(0, 0, 1, 1);
        var water = new GameObject("Water");
        water.SetActive(false);                                    // set up as the scene would, before Awake
        water.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(), new Material() };
        var st = water.AddComponent<ScrollTexture>();
        // Only material slot 1 scrolls, so slot 0 keeps a zero offset.
        st.meshMaterialID = 1; st.direction = new Vector2(0, 1); st.speed = 2;
        water.SetActive(true);
        var spin = new GameObject("Spinner").AddComponent<RotateAnimationCurve>();
        spin.curve = AnimationCurve.Linear(0, 0, 1, 1);
        spin.axisIntensity = new Vector3(0, 90, 0);
        spin.loopMode = WrapMode.PingPong;
        Engine.RunSeconds(0.5f);
        sr.GetPropertyBlock(block);
        // After 0.5 s the linear curve puts 0.5 into the skybox offset's z. The water moves speed
        // 2 times 0.5 s, an offset of 1 along y.
        Assert.Equal(0.5f, block.GetVector("_MainTex_ST").z, 2);
        Assert.Equal(1f, water.GetComponent<Renderer>().materials[1].GetTextureOffset("_MainTex").y, 2);
        Assert.Equal(Vector2.zero, water.GetComponent<Renderer>().materials[0].GetTextureOffset("_MainTex"));
        float t = Time.time;                                       // ping-pong: past the end it comes back
        // The run ends half a second past the next even second. There PingPong with length 1 gives
        // 0.5, or 45 degrees, and the run has passed at least one turning point on the way.
        Engine.RunSeconds(2f - (t % 2f) - 0.5f + 1f);
        Assert.Equal(Mathf.PingPong(Time.time, 1f) * 90f, spin.transform.localEulerAngles.y, 1);

        var shift = new GameObject("Crystal").AddComponent<VertexColorShift>();
        var mf = new GameObject("Crystal Mesh").AddComponent<MeshFilter>();
        mf.transform.SetParent(shift.transform);
        mf.sharedMesh = new Mesh { vertices = new Vector3[2], colors = new[] { Color.HSVToRGB(0.9f, 1, 1), Color.HSVToRGB(0.5f, 1, 1) } };
        var shared = mf.sharedMesh;
        // ColorShift adds 0.2 to each vertex hue on the filter's own mesh copy, which reading
        // mf.mesh returns.
        shift.ColorShift(0.2f);
        Color.RGBToHSV(mf.mesh.colors[0], out float h0, out _, out _);
        Color.RGBToHSV(mf.mesh.colors[1], out float h1, out _, out _);
        Assert.Equal(0.1f, h0, 3);                                 // 0.9 + 0.2 wraps to 0.1
        Assert.Equal(0.7f, h1, 3);
        Assert.Equal(Color.HSVToRGB(0.9f, 1, 1), shared.colors[0]); // the shared mesh is left alone
    }
}
