/*
 * A base class for triggers that react to any collider entering and to the "Respawn" event.
 * Subclasses override the empty ActivateTrigger and ResetTrigger, and the Respawn subscription
 * lasts only while the component is enabled.
 */
using UnityEngine;

public class Trigger_Reset : MonoBehaviour
{   
    void OnEnable()
    {
        EventManager.StartListening("Respawn", ResetTrigger);   
    }

    void OnDisable()
    {
        EventManager.StopListening("Respawn", ResetTrigger);
    }

    void OnTriggerEnter(Collider other)
    {
        ActivateTrigger();
    }

    public virtual void ActivateTrigger()
    {

    }

    public virtual void ResetTrigger()
    {

    }
}
