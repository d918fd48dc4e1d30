/*
 * Plays one random clip chosen by the surface below. A downward sphere cast picks up the hit
 * renderer's material, and its main texture is matched against the two material lists to choose
 * clips01 or clips02. Pitch is random within pitchMin..pitchMax, and volume follows the jump
 * script's normalizedSpeed.
 */
using UnityEngine;

public class SFX_RandomPitch : MonoBehaviour
{    
    public AudioSource source;
    public Transform rayOrigin;
    public TFP_AutoJump jumpScript;
    public AudioClip[] clips01;
    public Material[] materials01;
    public AudioClip[] clips02;
    public Material[] materials02;
    Material currentHitMat = null;

    public float volumeMax = 0.5f;
    public float volumeMin = 0.05f;
    public float pitchMin = 1f;
    public float pitchMax = 1f;
    [Header("Layer")]
    public LayerMask mask;
    public float rayRadius = 0.5f;
    private void Start()
    {
        if (rayOrigin == null)
        {
            rayOrigin = transform;
        }

        if (source == null)
        {
            source = GetComponent<AudioSource>();
        }
    }

    public void PlayRandomClip()
    {
        CastRay();

        // An unmatched texture or no hit at all falls back to clips01.
        AudioClip[] arrayToUse = clips01;
        if (GetClipIndex() == 0)
        {
            arrayToUse = clips01;
        }
        else if (GetClipIndex() == 1)
        {
            arrayToUse = clips02;
        }

        // The integer Random.Range excludes its upper bound, so every index is reachable; the
        // chosen array must not be empty.
        AudioClip clipToPlay = arrayToUse[Random.Range(0, arrayToUse.Length)];
        float pitchToUse = Random.Range(pitchMin, pitchMax);
        // With volumeMax 0.5, a normalizedSpeed of 0.4 gives 0.2, while 0.05 gives 0.025, which is
        // raised to volumeMin 0.05.
        float volumeToUse = Mathf.Clamp(volumeMax * jumpScript.normalizedSpeed, volumeMin, volumeMax);
        source.pitch = pitchToUse;
        source.PlayOneShot(clipToPlay, volumeToUse);
    }

    int GetClipIndex()
    {
        if (currentHitMat == null) 
        { 
            return 0;
        }
        // Renderer.material returns a per-renderer instance, so textures are compared instead of
        // material references. If a texture is in both lists, materials01 wins.
        Texture matTex = currentHitMat.mainTexture;

        foreach (Material mat in materials01)
        {
            if (mat.mainTexture == matTex)
            {
                return 0;
            }
        }

        foreach (Material mat in materials02)
        {
            if (mat.mainTexture == matTex)
            {
                return 1;
            }
        }
        return 0;
    }

    public void CastRay()
    {
        // Cleared first so a miss leaves no material from an earlier cast.
        currentHitMat = null;
        RaycastHit hit;
        if (Physics.SphereCast(rayOrigin.position, rayRadius, Vector3.down, out hit, Mathf.Infinity, mask))
        {
            Renderer rend = hit.collider.gameObject.GetComponent<Renderer>();
            if (rend != null)
            {
                currentHitMat = rend.material;
            }
        }
    }
}
