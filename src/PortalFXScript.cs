/*
 * A water-portal effect. While the player is inside the trigger, a wave plane is stretched on Y
 * with DOTween and follows the player's horizontal position each frame, and the animator speeds
 * up. Two local sounds play on entry. On exit, the wave eases back to rest and the animator
 * returns to its rest speed.
 */
using DG.Tweening;
using UnityEngine;

public class PortalFXScript : MonoBehaviour
{
    private GameManager gm;
    public Transform planeWave;
    public Animator anim;

    public float restScale = 1f;
    public float disturbScale = 3f;
    public float disturbSpeed = 0.25f;

    bool touching = false;

    [Header("Audio")]
    public AudioClip clip;
    public float volume;
    public float pitch;

    public AudioClip clip2;
    public float volume2;
    public float pitch2;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;

        // The rest height is reached with a tween over disturbSpeed rather than set at once.
        planeWave.DOScaleY(restScale, disturbSpeed);
        anim.SetFloat("Speed", 0.75f);
    }

    private void Update() {
        if (touching) {
            Vector3 playerPos = gm.playerManager.playerObject.transform.position;
            // Only x and z follow the player; the plane keeps its own height.
            planeWave.position = new Vector3(playerPos.x, planeWave.position.y, playerPos.z);
        }
    }

    //Warp the water as the player travels through
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player") {
            planeWave.DOScaleY(disturbScale, disturbSpeed);
            
            Vector3 playerPos = gm.playerManager.playerObject.transform.position;
            planeWave.position = new Vector3(playerPos.x, planeWave.position.y, playerPos.z);
            anim.SetFloat("Speed", 4f);
            touching = true;

            gm.audioManager.PlayLocal(clip, volume, pitch, true);
            gm.audioManager.PlayLocal(clip2, volume2, pitch2, true);

        }
    }

    //Return the water back to normal
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player") {
            // Settling takes five times as long as rising; with disturbSpeed 0.25, the wave rises
            // in 0.25 s and settles in 1.25 s.
            planeWave.DOScaleY(restScale, (disturbSpeed * 5f));
            // The animator goes back to its rest speed from Start.
            anim.SetFloat("Speed", 0.75f);
            touching = false;
        }
    }

}
