/*
 * A hitscan gun that does nothing unless the game state is InGame when Fire is called. It raycasts
 * forward with no distance limit and, on a hit, emits an impact particle and sound. It draws a
 * bullet trail only on some hits, and either kills the player or sends ColumnHit up a
 * destructible's hierarchy. The muzzle effect and shot sound play whether or not the ray hits.
 */
using UnityEngine;

public class Obstacle_MachineGun : MonoBehaviour
{
    public Transform rayOrigin;
    public LayerMask mask;
    public ParticleSystem particleSys;
    public ParticleSystem muzzleSys;
    public LineRenderer bulletTrail;
    public int trailInterval = 1;
    int trailIndex = 0;

    [Header("Aim")]
    public Vector3 aimOffset;


    [Header("Audio")]
    public AudioClip clip;
    public float volume = 1f;
    public float pitch = 1f;
    public AudioClip clipHit;
    public float volumeHit = 1f;
    public float pitchHit = 1f;
    public AudioClip clipKill;
    public float volumeKill = 1f;
    public float pitchKill = 1f;

    GameManager gm;


    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        if (!rayOrigin)
        {
            rayOrigin = transform;
        }
    }

    public void Fire() {
        if (gm.gameState == GameManager.GameState.InGame)
        {
            if (Physics.Raycast(rayOrigin.position, rayOrigin.forward, out RaycastHit hit, Mathf.Infinity, mask))
            {
                ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();
                emitParams.position = hit.point;
                particleSys.Emit(emitParams,1);

                gm.audioManager.PlayPositioned(clipHit,hit.point,volumeHit,pitchHit);

                // Only hits advance the counter. With trailInterval 1, the counter goes 0 then 1,
                // so every second hit shows a trail. With trailInterval 3, the counter goes 0, 1,
                // 2, 3, so every fourth hit shows one.
                if (trailIndex >= trailInterval) {
                    bulletTrail.SetPosition(0,rayOrigin.position); 
                    bulletTrail.SetPosition(1, hit.point);
                    bulletTrail.gameObject.SetActive(true);
                    trailIndex = 0;
                }
                else {
                    trailIndex++;
                }

                if (hit.collider.tag == "Player") {
                    gm.playerManager.KillPlayerSound(clipKill, volumeKill, pitchKill);
                }

                if (hit.collider.tag == "Destructable") {
                    // SendMessageUpwards calls ColumnHit on the hit object and its parents, which
                    // is where Obstacle_Column_Destructable picks it up.
                    hit.collider.gameObject.SendMessageUpwards("ColumnHit");
                }
            }
            muzzleSys.Play();


            gm.audioManager.PlayPositioned(clip,rayOrigin.position,volume,pitch,false);
        }
    }
}
