/*
 * Sends ObjectKill up the hierarchy of any collider tagged Obstacle that enters this trigger.
 */
using UnityEngine;

public class DestroyObstacles : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Obstacle")
        {
            other.SendMessageUpwards("ObjectKill");
        }
    }
}
