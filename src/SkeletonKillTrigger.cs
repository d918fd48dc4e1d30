/*
 * Kills any collider tagged "Skeleton" by calling Die, with killforce, on the SkeletonScript in
 * its parents. It then plays a death sound at that collider's position, with a random pitch
 * between pitchMin and pitchMax.
 */
using UnityEngine;

public class SkeletonKillTrigger : MonoBehaviour
{
    public float killforce = 5;
    GameManager gm;

    public AudioClip deathClip;

    public float volume;
    public float pitchMin;
    public float pitchMax;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Kill Trigger: " + other.tag);
        if(other.tag == "Skeleton")
        {
            Debug.Log("Kill Skele");
            other.GetComponentInParent<SkeletonScript>().Die(killforce);

            gm.audioManager.PlayPositioned(deathClip, other.transform.position, volume, Random.Range(pitchMin, pitchMax));

        }
    }
}
