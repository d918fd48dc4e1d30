/*
 * Inspector data for a chopper: top and bottom delays, a time offset and a kill collider.
 */
using UnityEngine;

public class Obstacle_Chopper : MonoBehaviour
{
    public float delayTop = 1f;
    public float delayBot = 1f;
    public float timeOffset;
    public GameObject killCollider;
}
