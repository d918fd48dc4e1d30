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
        Assert.Equal(0f, light.intensity);
        Engine.RunFrames(6);                                      // 1.12 steps: 'z'
        Assert.Equal(25f, light.intensity);
        flicker.flickerType = LightFlickerVariety.SlowStrobe;     // "aaaaaaaazzzzzzzz"
        Assert.Equal("aaaaaaaazzzzzzzz", LightFlicker.flickerTypes[(int)LightFlickerVariety.SlowStrobe]);
        Engine.RunFrames(1);
        Assert.Equal(0f, light.intensity);
    }
}
