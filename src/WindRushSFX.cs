/*
 * Drives a wind sound from the player's glide speed. Each frame the normalized glide speed is
 * passed through volumeCurve, and that one curve value sets both volume and pitch within their own
 * min and max fields.
 */
using UnityEngine;

public class WindRushSFX : MonoBehaviour
{
    public AudioSource source;
    TFP_Glide glideScript;

    public AnimationCurve volumeCurve;

    public float volumeMin = 0.1f;
    public float volumeMax = 0.5f;
    public float pitchMin = 0.9f;
    public float pitchMax = 1.1f;
    private GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        source = GetComponent<AudioSource>();
        gm = GameManager.Instance;
        // Needs the player object and its TFP_Glide to exist when Start runs.
        glideScript = gm.playerManager.playerObject.GetComponent<TFP_Glide>();
    }

    // Update is called once per frame
    void Update()
    {
        var volAnim = volumeCurve.Evaluate(glideScript.currentGlideSpeedNormalized);
        source.volume = NormalizeValue.DeNormalize(volAnim, volumeMin, volumeMax);
        // Pitch uses the volume curve value too, so both rise and fall together.
        source.pitch = NormalizeValue.DeNormalize(volAnim, pitchMin, pitchMax);
    }
}
