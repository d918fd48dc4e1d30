/*
 * Extends the resettable trigger so that activating it switches on every listed object and
 * resetting it switches them off, each after running the base behaviour.
 */
using UnityEngine;

public class GameObjectTrigger : Trigger_Reset
{
    public GameObject[] obj;

    public override void ActivateTrigger()
    {
        Debug.Log("Trigger Activated");
        base.ActivateTrigger();
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].SetActive(true);
        }
    }
    public override void ResetTrigger()
    {
        Debug.Log("Trigger Reset");
        base.ResetTrigger();
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].SetActive(false);
        }
    }
}
