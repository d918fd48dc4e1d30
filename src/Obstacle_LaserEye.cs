/*
 * A laser obstacle updated every frame while laserActive is true. A sphere cast of radius
 * laserWidth from rayOrigin decides where the beam ends, and the LineRenderer and impact particles
 * are moved to that point. Player and skeleton hits kill them with sounds. A PlayMaker FSM drives
 * the hiss, sent one event when the beam starts hitting and another when it stops. An optional
 * beamLoop object is kept at the point on the beam nearest the main camera. When the laser is
 * inactive, the beam, particles, hiss volume and loop are all switched off.
 */
using System;
using UnityEngine;

public class Obstacle_LaserEye : MonoBehaviour
{
    public LineRenderer laser;
    public ParticleSystem particleSys;
    public Transform rayOrigin;
    public bool laserActive { get; set; } = true;
    public float laserLength = 20f;
    public float laserWidth = 0.1f;

    [Header("Layer")]
    public LayerMask mask;
    public float rotationSpeed = 90f;

    [Header("Audio")]
    public AudioClip killSound;
    public float volKill = 0.5f;
    public float pitchKill = 1f;
    public PlayMakerFSM hissSource;
    AudioSource hissAudioSource;
    public float volHiss = 0.5f;

    public Transform beamLoop;
    Transform cameraPos;
    public bool playBeamLoop;


    [Header("SkeleSFX")]
    public AudioClip skeleSound;
    public float volSkele = 0.3f;
    public float pitchMin = 0.6f;
    public float pitchMax = 1f;

    public bool startActive = true;

    public FlameType flameType;

    GameManager gm;

    void Start()
    {
        laserActive = startActive;
        if (!rayOrigin){
            rayOrigin = transform;
        }
        gm = GameManager.Instance;

        hissAudioSource = hissSource.GetComponent<AudioSource>();

        cameraPos = Camera.main.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (laserActive)
        {
            laser.gameObject.SetActive(true);

            Vector3 laserPos = new Vector3();

            laser.startWidth = laserWidth;
            laser.endWidth = laserWidth;

            if (Physics.SphereCast(rayOrigin.position, laserWidth, rayOrigin.forward, out RaycastHit hit, laserLength, mask))
            {
                laserPos = hit.point;

                // particleSys.isPlaying serves as the "was hitting last frame" flag, so the start
                // event and hiss volume are sent only on the change from missing to hitting.
                if (!particleSys.isPlaying) {
                    particleSys.Play();
                    hissSource.SendEvent("EXT_Trigger");
                    hissAudioSource.volume = volHiss;
                }

                // This runs on each frame the beam touches the player, not only on the first.
                if (hit.collider.tag == "Player") {
                    gm.playerManager.KillPlayerRagdoll(flameType);
                    gm.audioManager.PlayPositioned(killSound,laserPos,volKill,pitchKill);
                }

                if (hit.collider.tag == "Skeleton") {
                    // The skeleton's script is found by searching up from the hit collider through
                    // its parents.
                    hit.collider.GetComponentInParent<SkeletonScript>().Die(300);
                    gm.audioManager.PlayPositioned(skeleSound, laserPos, volSkele, UnityEngine.Random.Range(pitchMin, pitchMax));
                }
            }
            else
            {
                // On a miss, the beam is drawn at its full length along rayOrigin.forward, and the
                // impact effects stop.
                laserPos = rayOrigin.position + rayOrigin.forward * laserLength;
                if (particleSys.isPlaying) {
                    particleSys.Stop();
                    hissSource.SendEvent("EXT_Trigger2");
                }
            }

            if (playBeamLoop) {
                beamLoop.gameObject.SetActive(true);
                // The loop is placed at the point on the beam segment closest to the camera, so it
                // sits as near the viewer as the beam allows.
                beamLoop.position = GetClosestPointOnFiniteLine(cameraPos.position, rayOrigin.position, laserPos);
            }
            else {
                if (beamLoop.gameObject.activeSelf) {
                    beamLoop.gameObject.SetActive(false);
                }
            }


            laser.SetPosition(0, rayOrigin.position);
            laser.SetPosition(1, laserPos);
            particleSys.transform.position = laserPos;

        }
        else
        {
            laser.gameObject.SetActive(false);
            particleSys.Stop();
            hissAudioSource.volume = 0f;
            beamLoop.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Projects a point onto a segment, with the clamp keeping the result between the ends. For
    /// example, with start (0,0,0) and end (10,0,0), the point (4,5,0) gives (4,0,0) and the point
    /// (-3,1,0) clamps to the start. If start equals end, the zero direction makes the result the
    /// start.
    /// </summary>
    Vector3 GetClosestPointOnFiniteLine(Vector3 point, Vector3 line_start, Vector3 line_end) {
        Vector3 line_direction = line_end - line_start;
        float line_length = line_direction.magnitude;
        line_direction.Normalize();
        float project_length = Mathf.Clamp(Vector3.Dot(point - line_start, line_direction), 0f, line_length);
        return line_start + line_direction * project_length;
    }
}
