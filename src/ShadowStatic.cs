/*
 * Places a shadow object on the first surface on the mask directly below the ray origin, turned so
 * it lies along that surface's normal. It runs once at start, and again every frame when
 * everyFrame is set.
 */
using UnityEngine;

public class ShadowStatic : MonoBehaviour
{
    public Transform shadow;

    public Transform rayOrigin;

    public Vector3 raycastOffset;
    public Vector3 shadowOffset;

    public LayerMask mask;

    public bool everyFrame;

    // Start is called before the first frame update
    void Start()
    {
        SetShadow();
    }

    // Update is called once per frame
    void Update()
    {
        if(everyFrame)
        {
            SetShadow();
        }
    }

    void SetShadow()
    {
        if (!rayOrigin)
            rayOrigin = transform;

        // If the ray hits nothing, the shadow keeps its last position and rotation.
        if (Physics.Raycast(rayOrigin.position + raycastOffset, -Vector3.up, out RaycastHit hit, Mathf.Infinity, mask))
        {
            shadow.up = hit.normal;

            shadow.position = hit.point + shadowOffset;
        }
    }
}
