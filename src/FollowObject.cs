using UnityEngine;

public class FollowObject : MonoBehaviour
{
    /// <summary>
    /// Must be assigned, or LateUpdate throws every frame.
    /// </summary>
    public Transform        targetObject;
    public Vector3          offset = Vector3.zero;

    // LateUpdate is called once per frame
    void LateUpdate ()
    {
        // Offset is in world space; the target's rotation is ignored.
        transform.position = targetObject.position + offset;
    }
}
