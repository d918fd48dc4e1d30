/*
 * Maps values between a range and 0–1 in both directions.
 */
using UnityEngine;

public class NormalizeValue : MonoBehaviour
{
    public static float Normalize(float input, float min, float max)
    {
        // Example: input 15 in the range 10 to 20 gives 0.5; inputs outside the range clamp to 0
        // or 1.
        float normalVal = (input - min) / (max - min);

        normalVal = Mathf.Clamp(normalVal, 0.0f, 1.0f);
        

        return normalVal;
    }

    public static float Normalize(float input, float min, float max, bool inverse)
    {
        float normalVal = 0;
        if(!inverse)
        {
            normalVal = (input - min) / (max - min);
        }
        else
        {
            normalVal = 1-((input - min) / (max - min));
        }

        normalVal = Mathf.Clamp(normalVal, 0.0f, 1.0f);
        

        return normalVal;
    }

    //converts a normalized "0-1" value into a value that has min and max limits
    public static float DeNormalize(float normalVal, float min, float max)
    {
        // Not clamped, so values outside 0 to 1 map beyond min and max.
        return normalVal * (max - min) + min;
    }
}
