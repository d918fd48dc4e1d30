/*
 * Keeps a flat shadow aligned to the ground, using the hit normal and distance read from a
 * PlayMaker FSM's "hitNorm" and "hitDist" variables. It then fades and shrinks the shadow as that
 * distance grows.
 */
using UnityEngine;

public class ShadowScript : MonoBehaviour
{
    public PlayMakerFSM raycastFSM;
    Vector3 normal;
    [HideInInspector] public float distance;
    public float maxDistance = 6.0f;
    public Renderer shadowRend;
    MaterialPropertyBlock _propBlock;
    [Header("Scale")]
    public float minScale = 0.0f;
    public float maxScale = 1.0f;
    public float scaleOffset = 0.0f;
    [Header("Alpha")]
    public float minAlpha = 0.0f;
    public float maxAlpha = 1.0f;
    public float alphaOffset = 0.0f;

    void Start()
    {
        _propBlock = new MaterialPropertyBlock();

        shadowRend.GetPropertyBlock(_propBlock);
    }

    void LateUpdate()
    {
        GetRaycastInfo();
        ShadowDistance();
    }

    void GetRaycastInfo()
    {
        normal = raycastFSM.FsmVariables.GetFsmVector3("hitNorm").Value;
        distance = raycastFSM.FsmVariables.GetFsmFloat("hitDist").Value;
        transform.up = normal;        
    }

    void ShadowDistance()
    {
       //Shadow can't expand past the max disctance
        float t = NormalizeValue.Normalize(distance, 0.0f, maxDistance);

        //Alpha test to not make shadows appear past max distance
        float shadowAlpha = Mathf.Clamp(maxAlpha * t + alphaOffset, minAlpha, maxAlpha);
        // Reading the block first keeps any other properties already on the renderer when the
        // colour is written back.
        shadowRend.GetPropertyBlock(_propBlock);
        // With t of 0.25 and default settings, shadowAlpha is 0.25 and the colour alpha is 0.75,
        // and the scale below becomes 0.75, so a nearer shadow is more opaque and larger.
        _propBlock.SetColor("_MainColor", new Color(1.0f, 1.0f, 1.0f, 1.0f - shadowAlpha));
        shadowRend.SetPropertyBlock(_propBlock);

        //Scale test to not make shadows appear past max distance
        t = Mathf.Clamp((maxScale * (1.0f - t)) + scaleOffset, minScale, maxScale);
        transform.localScale = new Vector3(t, t, t);
    }
}
