/*
 * Plays footstep sounds and foot dust. PlayClip picks a random clip from one of three sets, chosen
 * by playerManager.currentSurfaceIndex, with a random pitch. Volume follows jumpScript's
 * normalized speed when jumpScript is set, and is random otherwise. It may also play a random
 * accent clip at this position. The ParticleFX methods emit particles at the foot transforms,
 * sized by player speed or doubled. Start must run first, because it fills the clip table and sets
 * gm.
 */
using UnityEngine;


public class PlayerFootsteps : MonoBehaviour
{
    [Header("Clips")]
    public AudioClip[] stepClips0;
    public AudioClip[] stepClips1,
    stepClips2;
    [Header("Accent Clip")]
    public bool playAccent;
    public float accentVol = 1, accentPitch = 1;
    [Range(0, 100)]
    public int probability;
    public AudioClip[] accentClip;
    private GameManager gm;
    [Header("Components")]
    public AudioSource source;
    public float volumeMax = 0.5f, volumeMin = 0.05f;
    public float pitchMin = 1, pitchMax = 1;
    public bool oneShot = true;
    public TFP_AutoJump jumpScript;
    [Header("ParticleFX")]
    public ParticleSystem pSys;
    public Transform footL, footR;
    public float particleSize = 0.8f;
    public float particleMin = 0.3f;

    /// <summary>
    /// Three slots, one per surface. currentSurfaceIndex must be 0–2, or the lookup throws.
    /// </summary>
    private AudioClip[][] stepClipArray = new AudioClip[3][];


    void Start()
    {
        gm = GameManager.Instance;
        stepClipArray[0] = stepClips0;
        stepClipArray[1] = stepClips1;
        stepClipArray[2] = stepClips2;

        if (source == null)
        {
            source = GetComponent<AudioSource>();
        }
    }

    public void PlayClip()
    {
        AudioClip[] clipRef = stepClipArray[gm.playerManager.currentSurfaceIndex];
        // Each set needs at least one clip, because Random.Range(0, 0) returns 0 and indexing an
        // empty array throws.
        AudioClip clip = clipRef[UnityEngine.Random.Range(0, clipRef.Length)];

        float pitch = UnityEngine.Random.Range(pitchMin, pitchMax);

        if (jumpScript)
        {
            // With volumeMax 0.5 and normalizedSpeed 0.4, the volume is 0.2. A speed of 0.05 would
            // give 0.025, which is raised to volumeMin 0.05.
            float dampVol = Mathf.Clamp(volumeMax * jumpScript.normalizedSpeed, volumeMin, volumeMax);
            source.pitch = pitch;
            source.PlayOneShot(clip, dampVol);
        }
        else
        {
            Debug.Log("Play a footstep");
            source.pitch = pitch;
            // PlayOneShot lets steps overlap. Assigning clip and calling Play restarts the source,
            // cutting off the previous step.
            if(oneShot)
            {
                source.PlayOneShot(clip, UnityEngine.Random.Range(volumeMin, volumeMax));
            }
            else
            {
                source.clip = clip;
                source.volume = UnityEngine.Random.Range(volumeMin, volumeMax);
                source.Play();
            }
        }

        // Random.Range(0, 100) yields 0–99. A probability of 30 gives a 30% chance, 100 always
        // plays, and 0 never does.
        if(playAccent && UnityEngine.Random.Range(0,100) < probability)
        {
                gm.audioManager.PlayPositioned(accentClip[UnityEngine.Random.Range(0, accentClip.Length)], transform.position, accentVol, accentPitch);
        }
    }

    private void ParticleFX(int index)
    {
        if (pSys)
        {
            ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();
            // Size scales with speed. For example, 0.2 × 0.8 = 0.16 is raised to particleMin 0.3.
            float mySize = Mathf.Clamp(gm.playerManager.playerSpeedNormalized * particleSize, particleMin, particleSize);
            // Index 0 means the left foot, and any other value means the right foot.
            if (index == 0)
            {
                emitParams.position = footL.position;
                emitParams.startSize = mySize;
                pSys.Emit(emitParams, 1);
            }
            else
            {
                emitParams.position = footR.position;
                emitParams.startSize = mySize;
                pSys.Emit(emitParams, 1);
            }
        }
    }

    private void ParticleFX2()
    {
        if (pSys)
        {
            ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();

            // Emits one particle at each foot, at twice particleSize with a 1 s lifetime.
            emitParams.startSize = particleSize * 2;
            emitParams.startLifetime = 1f;

            emitParams.position = footL.position;
            pSys.Emit(emitParams, 1);

            emitParams.position = footR.position;
            pSys.Emit(emitParams, 1);
        }
    }
}
