/*
 * Aligns the object's up axis with the surface below it, once at Start. It casts a ray straight
 * down from rayOrigin, or from itself if none is set, plus raycastOffset, tested against mask. It
 * records the hit normal and distance.
 */
using UnityEngine;

public class MatchSurfaceNormal : MonoBehaviour
{
    public Vector3 normal;
    Transform t;
    public float distance;
    public float maxDistance = 6f;

    public Transform rayOrigin;
    public Vector3 raycastOffset;
    public Vector3 offset = new Vector3(0, 0.1f, 0);
    public LayerMask mask;

    // Start is called before the first frame update
    void Start()
    {
        t = transform;
        if (!rayOrigin)
        {
            rayOrigin = t;
        }
        GetRaycastInfo();
    }

    void LateUpdate()
    {
    }

    void GetRaycastInfo()
    {
        RaycastHit hit;

        // When nothing is hit, the stored normal, the distance and the rotation keep their
        // previous values.
        if (Physics.Raycast(rayOrigin.position + raycastOffset, Vector3.down, out hit, Mathf.Infinity, mask))
        {
            normal = hit.normal;
            distance = hit.distance;

            t.up = normal;
        }
    }
}
