/*
 * A base for platforms, with empty virtual hooks for delta-position updates and for entering and
 * leaving, which subclasses can override.
 */
using UnityEngine;

public class PlatformBase : MonoBehaviour
{
    [Header("Info")]
    public Vector3 deltaPosition = Vector3.zero;
    public Transform platform;

    public virtual void UpdateDeltaPosition() {
    
    }

    public virtual void PlatformEnter() { 
    }

    public virtual void PlatformLeave() {
    }

}
