/*
 * Each frame this places a blob shadow on the ground below rayOrigin and shapes it from a light
 * source. LateUpdate adopts the player manager's current light source when one is set, then casts
 * down to move and tilt this object onto the surface and fades and scales it by drop distance.
 * Finally it either stretches and turns shadowTransform toward the light or applies the manager's
 * default length and yaw.
 */
using UnityEngine;

public class ShadowScript_Positioned : MonoBehaviour
{
    Vector3 normal;
    Vector3 hitPoint;
    /// <summary>
    /// Cached transform. LateUpdate's local t hides it, which is why LightDistance writes this.t.
    /// </summary>
    Transform t;
    [HideInInspector] public float distance;
    public float maxDistance = 6.0f;
    public Vector3 offset = new Vector3(0, 0.1f, 0);
    public Renderer shadowRend;
    public Transform shadowTransform;
    public Transform lightSource;
    MaterialPropertyBlock _propBlock;

    GameManager gm;

    public Transform rayOrigin;
    public float rayWidth;
    [Header("Scale")]
    public float minScale = 0.0f;
    public float maxScale = 1.0f;
    public float scaleOffset = 0.0f;
    [Header("Alpha")]
    public float minAlpha = 0.0f;
    public float maxAlpha = 1.0f;
    public float alphaOffset = 0.0f;
    public float maxDistLight = 10.0f;
    public float minStretch = 0.5f;
    public float maxStretch = 2.0f;
    [Header("Distance")]
    public float minDistLight = 0.0f;
    [Header("Layer")]
    public LayerMask mask;

    void Start()
    {
        t = transform;
        _propBlock = new MaterialPropertyBlock();

        if (lightSource == null)
        {
            lightSource = transform;
        }

        shadowRend.GetPropertyBlock(_propBlock);

        gm = GameManager.Instance;
    }

    void LateUpdate()
    {
        Transform t = gm.playerManager.currentLightSource;

        if (t != null)
        {
            lightSource = t;
        }

        GetRaycastInfo();
        ShadowDistance();

        if (t != null)
        {
            LightDistance();
        }
        else
        {
            LightDistance(gm.playerManager.shadowDefaultLength, gm.playerManager.shadowDefaultRot);
        }
    }

    void GetRaycastInfo()
    {
        // A positive rayWidth switches to a sphere cast, whose distance is how far the sphere
        // travelled. On any miss, the object is moved to y 5000 and distance keeps its last value.
        if (rayWidth > 0) //Use Spherecast to get distance + fix shadow clipping
        {
            RaycastHit hit;
            if (Physics.SphereCast(rayOrigin.position, rayWidth, Vector3.down, out hit, Mathf.Infinity, mask))
            {
                hitPoint = hit.point;

                //secondary ray from a bit above the point to get normal
                RaycastHit hit2;
                // This ray starts 0.1 above the contact and runs along the line from rayOrigin to
                // it; its normal is what tilts the shadow.
                if (Physics.Raycast(hitPoint + new Vector3(0, 0.1f, 0), hitPoint - rayOrigin.position, out hit2, Mathf.Infinity, mask))
                {
                    normal = hit2.normal;
                    distance = hit.distance;
                    t.up = normal;
                    t.position = hitPoint;
                    // The offset is added in parent space after snapping to the hit point, by
                    // default lifting the shadow 0.1 off the surface.
                    t.localPosition += offset;
                }
                else { t.position = new Vector3(0, 5000, 0); } //fallback

            }
            else { t.position = new Vector3(0, 5000, 0); } //fallback
        }

        else //Use raycast
        {
            RaycastHit hit;
            if (Physics.Raycast(rayOrigin.position, Vector3.down, out hit, Mathf.Infinity, mask))
            {
                normal = hit.normal;
                distance = hit.distance;
                t.up = normal;
                t.position = hit.point;
                t.localPosition += offset;
            }
            else { t.position = new Vector3(0, 5000, 0); } //fallback
        }
    }

    void ShadowDistance()
    {
        //Shadow can't expand past the max disctance
        float t = NormalizeValue.Normalize(distance, 0.0f, maxDistance);

        //Alpha test to not make shadows appear past max distance
        float shadowAlpha = Mathf.Clamp(maxAlpha * t + alphaOffset, minAlpha, maxAlpha);
        shadowRend.GetPropertyBlock(_propBlock);
        _propBlock.SetColor("_MainColor", new Color(0.0f, 0.0f, 0.0f, 1.0f - shadowAlpha));
        shadowRend.SetPropertyBlock(_propBlock);

        //Scale test to not make shadows appear past max distance
        t = Mathf.Clamp((maxScale * (1.0f - t)) + scaleOffset, minScale, maxScale);
        transform.localScale = new Vector3(t, t, t);
    }

    void LightDistance()
    {
        // The light distance is clamped to minDistLight..maxDistLight before NormalizeValue maps
        // it. DeNormalize then turns the result into a stretch between minStretch and maxStretch,
        // applied on local z only.
        float t = NormalizeValue.Normalize(Mathf.Clamp(Vector3.Distance(this.t.position, lightSource.position), minDistLight, maxDistLight), minDistLight, maxDistLight);
        float ss = NormalizeValue.DeNormalize(t, minStretch, maxStretch);
        shadowTransform.localScale = new Vector3(1, 1, ss);
        // Aiming at the light's x and z but the shadow's own height keeps the turn horizontal, and
        // zeroing x and z afterwards leaves only yaw.
        shadowTransform.LookAt(new Vector3(lightSource.position.x, this.t.position.y, lightSource.position.z), this.t.up);
        shadowTransform.localEulerAngles = new Vector3(0, shadowTransform.localEulerAngles.y, 0);
    }

    void LightDistance(float scale, float rotation)
    {
        // For a shadowDefaultLength of 3 with maxStretch 2, the stretch is clamped to 2; the yaw
        // is set directly.
        shadowTransform.localScale = new Vector3(1, 1, Mathf.Clamp(scale, minStretch, maxStretch));
        shadowTransform.localEulerAngles = new Vector3(0, rotation, 0);
    }
}
