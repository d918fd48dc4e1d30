/*
 * Public on and off switches for a list of objects. ObjectsOn activates every entry and ObjectsOff
 * deactivates every entry, in array order.
 */
using UnityEngine;

public class GameObjectTriggerExternal : MonoBehaviour
{
    public GameObject[] obj;


    public void ObjectsOn()
    {
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].SetActive(true);
        }
    }
    public void ObjectsOff()
    {
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].SetActive(false);
        }
    }
}
