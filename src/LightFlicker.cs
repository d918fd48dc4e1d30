using UnityEngine;

/// <summary>
/// Drives a light's intensity and colour from a character pattern, stepped at GLOB_RATE characters
/// per second. The rate is static and shared by all instances.
/// </summary>
public class LightFlicker : MonoBehaviour
{

    // Public variables
    public Light targetLight;

    public float lightBrightness = 1.0f;

    public LightFlickerVariety flickerType;

    /// <summary>
    /// Built-in patterns, indexed by flickerType. Each character is a brightness level: 'a' is 0
    /// and 'z' is 25.
    /// </summary>
    public static readonly string[] flickerTypes = new string[] {
    "a",
    "z",
    "mmnmmommommnonmmonqnmmo",
    "abcdefghijklmnopqrstuvwxyzyxwvutsrqponmlkjihgfedcba",
    "mmmmmaaaaammmmmaaaaaabcdefgabcdefg",
    "mamamamamama",
    "jklmnopqrstuvwxyzyxwvutsrqponmlkj",
    "nmonqnmomnmomomno",
    "mmmaaaabcdefgmmmmaaaammmaamm",
    "mmmaaammmaaammmabcdefaaaammmmabcdefmmmaaaa",
    "aaaaaaaazzzzzzzz",
    "mmamammmmammamamaaamammma",
    "abcdefghijklmnopqrrqponmlkjihgfedcba"
    };

    public string customLightFlicker;

    private float m_time;

    public static float GLOB_RATE = 24;
    public static float GLOB_BRIGHTNESS = 1;

    [Header ("Colors")]
    public bool useColor;
    public bool useBrightness;

    public Renderer lightRend;
    public Gradient colorGradient;

    // Update is called once per frame
    void Update()
    {

        if(targetLight == null)
        {
            Debug.LogWarning("Light Flicker: YOU FORGOT TO ASSIGN A LIGHT! PRESS RESET TO AUTOMATICALLY SEARCH FOR LIGHTS ATTACHED TO THIS OBJECT.");
            return;
        }

        // m_time counts pattern steps. Example: at a rate of 24, a 23-character pattern repeats
        // about every 0.96 s.
        m_time += Time.deltaTime * GLOB_RATE;

        // Values we need
        int arrayIndex;
        int lightValue;
        // Start at original color
        Color lightColor = targetLight.color;

        // Custom, and any value past it, uses customLightFlicker, which must then be non-empty.
        if(flickerType < LightFlickerVariety.Custom)
        {
            // Get Character Index and convert it to a light value
            arrayIndex = Mathf.FloorToInt(m_time % flickerTypes[(int)flickerType].Length);
            // Subtracting 97, the code of 'a', maps 'a'..'z' to 0..25.
            lightValue = flickerTypes[(int)flickerType][arrayIndex] - 97;

            // Light Color
            lightColor = colorGradient.Evaluate(Mathf.InverseLerp(0, flickerTypes[(int)flickerType].Length, arrayIndex));
        }
        else // Custom
        {
            // Get Character Index and convert it to a light value
            arrayIndex = Mathf.FloorToInt(m_time % customLightFlicker.Length);
            lightValue = customLightFlicker[arrayIndex] - 97;
            Debug.Log(lightValue);

            // Light Color
            lightColor = colorGradient.Evaluate(Mathf.InverseLerp(0, customLightFlicker.Length, arrayIndex));
        }
        


        if(useBrightness)
        {
            targetLight.intensity = lightValue * GLOB_BRIGHTNESS * lightBrightness;
        }

        // The colour comes from the gradient by position in the pattern, not by brightness.
        if(useColor)
        {
            targetLight.color = lightColor;

            if(lightRend)
            {
                // MaterialPropertyBlock allows for individual editing of material properties
                MaterialPropertyBlock props = new MaterialPropertyBlock();
                lightRend.GetPropertyBlock(props);
                props.SetColor("_MainColor", lightColor);
                lightRend.SetPropertyBlock(props);
            }
        }

    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor. It picks up a Light on
    /// the same object.
    /// </summary>
    public void Reset()
    {
        // Initialize values if need be
        if(GetComponent<Light>() != null)
        {
            targetLight = GetComponent<Light>();
        }
        
    }

}
