/*
 * Casts a straight ray down from rayOrigin plus a world-space raycastOffset and snaps this object
 * onto the hit, with the surface normal as its up axis. It then tints the shadow black and fades
 * and shrinks it as the drop distance grows.
 */
using UnityEngine;

public class ShadowScript_Simple : MonoBehaviour
{
    Vector3 normal;
    Transform t;
    [HideInInspector] public float distance;
    public float maxDistance = 6.0f;
    public Vector3 offset = new Vector3(0,0.1f,0);
    public Renderer shadowRend;
    public Transform shadowTransform;
    MaterialPropertyBlock _propBlock;

    GameManager gm;

    public Transform rayOrigin;
    public Vector3 raycastOffset;
    [Header("Scale")]
    public float minScale = 0.0f;
    public float maxScale = 1.0f;
    public float scaleOffset = 0.0f;
    [Header("Alpha")]
    public float minAlpha = 0.0f;
    public float maxAlpha = 1.0f;
    public float alphaOffset = 0.0f;
    [Header("Layer")]
    public LayerMask mask;

    void Start()
    {
        t = transform;
        _propBlock = new MaterialPropertyBlock();

        shadowRend.GetPropertyBlock(_propBlock);

        gm = GameManager.Instance;
    }

    void LateUpdate()
    {
        GetRaycastInfo();
        ShadowDistance();
    }

    void GetRaycastInfo()
    {        
        RaycastHit hit;
        // A miss moves the shadow to y 5000 and leaves distance at its last value.
        if (Physics.Raycast(rayOrigin.position + raycastOffset, Vector3.down, out hit, Mathf.Infinity, mask))
        {
            normal = hit.normal;
            distance = hit.distance;
            t.up = normal;
            t.position = hit.point;
            // The offset is added in parent space, by default 0.1 above the surface.
            t.localPosition += offset;
        }
        else { t.position = new Vector3(0, 5000, 0); } //fallback
    }

    void ShadowDistance()
    {
        //Shadow can't expand past the max disctance
        float t = NormalizeValue.Normalize(distance, 0.0f, maxDistance);

        //Alpha test to not make shadows appear past max distance
        float shadowAlpha = Mathf.Clamp(maxAlpha * t + alphaOffset, minAlpha, maxAlpha);
        // With alphaOffset 0.2 and t of 0.9, the value 1.1 is clamped to maxAlpha 1, so the colour
        // alpha is 0 and the shadow is fully transparent.
        shadowRend.GetPropertyBlock(_propBlock);
        _propBlock.SetColor("_MainColor", new Color(0.0f, 0.0f, 0.0f, 1.0f - shadowAlpha));
        shadowRend.SetPropertyBlock(_propBlock);

        //Scale test to not make shadows appear past max distance
        t = Mathf.Clamp((maxScale * (1.0f - t)) + scaleOffset, minScale, maxScale);
        transform.localScale = new Vector3(t, t, t);
    }
}
