/*
 * Plays sound effects from two fixed pools of AudioSources: one pool stays in place, the other is
 * moved to a world position before each play. It also drives MIDI playback, ambience crossfades
 * and mixer snapshots. Each play overload picks a source the same way. In single-instance mode it
 * restarts a source already playing the same clip, or else takes the first idle one; otherwise, or
 * when none is idle, it rotates through the pool using totalPlayed, which both pools share. The
 * ambience fade-out and fade-in run as separate coroutines, and their handles are kept so a new
 * transition can stop the old one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using MidiPlayerTK;

public class AudioManager : MonoBehaviour
{
    public AudioSource[] sources;
    public AudioSource[] positionedSources;
    /// <summary>
    /// Advanced on every play that does not restart a same-clip source, in either pool, so the next
    /// rotating index depends on plays in both pools.
    /// </summary>
    int totalPlayed;
    /// <summary>
    /// When true, the overloads without a singleInstance argument never let one clip sound on two
    /// sources at once; overloads that take singleInstance ignore this field.
    /// </summary>
    public bool singleClipInstance;
    [Header("MIDI Players")]
    public MidiExternalPlayer externalPlayer;
    public MidiFilePlayer internalPlayer;
    public MidiLoadFromGameFolder loader;
    [Header("Ambience")]
    public AudioMixerSnapshot[] snapshots;
    public AudioSource ambienceSource;
    private Coroutine ambiCo;
    private Coroutine ambiCo_fadein;
    /// <summary>
    /// Clip last requested for ambience, starting as the source's own clip; AmbienceTransitionClip
    /// compares against it to skip repeat requests.
    /// </summary>
    private AudioClip lastAmbiClip;

    private void Start()
    {
        // The loader is taken from the external MIDI player's object here, replacing any inspector
        // assignment.
        loader = externalPlayer.GetComponent<MidiLoadFromGameFolder>();
        lastAmbiClip = ambienceSource.clip;
    }

    /// <summary>
    /// Sets neither volume nor pitch, so the chosen source keeps whatever values the last call on
    /// it left.
    /// </summary>
    public void PlayLocal(AudioClip clip)
    {
        if (sources == null)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        if (sources.Length == 0)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        int freeSource = -1;
        if (singleClipInstance)
        {
            // The scan records the first idle source but returns as soon as it meets a source
            // playing this clip; Play on that source restarts the clip instead of adding a second
            // copy.
            for (int i = 0; i < sources.Length; i++)
            {
                AudioSource source = sources[i];
                if (!source.isPlaying)
                {
                    if (freeSource == -1)
                        freeSource = i;
                }
                else if (source.clip == clip)
                {
                    source.Play();
                    return;
                }
            }
        }
        // Rotation is used when single-instance mode is off or no source is idle: with 4 sources
        // and totalPlayed 6, index 6 % 4 = 2 plays and the counter becomes 7, cutting off anything
        // still playing there.
        if (freeSource > -1)
        {
            totalPlayed++;
            sources[freeSource].clip = clip;
            sources[freeSource].Play();
        }
        else
        {
            AudioSource s = sources[totalPlayed++ % sources.Length];
            s.clip = clip;
            s.Play();
        }
    }

    /// <summary>
    /// Volume is applied to whichever source plays, including one restarted for the same clip, and
    /// stays on it for later clip-only calls.
    /// </summary>
    public void PlayLocal(AudioClip clip, float volume)
    {
        if (sources == null)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        if (sources.Length == 0)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        int freeSource = -1;
        if (singleClipInstance)
        {
            for (int i = 0; i < sources.Length; i++)
            {
                AudioSource source = sources[i];
                if (!source.isPlaying)
                {
                    if (freeSource == -1)
                        freeSource = i;
                }
                else if (source.clip == clip)
                {
                    source.volume = volume;
                    source.Play();
                    return;
                }
            }
        }

        if (freeSource > -1)
        {
            totalPlayed++;
            sources[freeSource].volume = volume;
            sources[freeSource].clip = clip;
            sources[freeSource].Play();
        }
        else
        {
            AudioSource s = sources[totalPlayed++ % sources.Length];
            s.volume = volume;
            s.clip = clip;
            s.Play();
        }
    }

    /// <summary>
    /// Pitch is also written to the chosen source and persists for later calls that do not set it.
    /// </summary>
    public void PlayLocal(AudioClip clip, float volume, float pitch)
    {
        if (sources == null)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        if (sources.Length == 0)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        int freeSource = -1;
        if (singleClipInstance)
        {
            for (int i = 0; i < sources.Length; i++)
            {
                AudioSource source = sources[i];
                if (!source.isPlaying)
                {
                    if (freeSource == -1)
                        freeSource = i;
                }
                else if (source.clip == clip)
                {
                    source.volume = volume;
                    source.pitch = pitch;
                    source.Play();
                    return;
                }
            }
        }
        if (freeSource > -1)
        {
            totalPlayed++;
            sources[freeSource].volume = volume;
            sources[freeSource].pitch = pitch;
            sources[freeSource].clip = clip;
            sources[freeSource].Play();
        }
        else
        {
            AudioSource s = sources[totalPlayed++ % sources.Length];
            s.volume = volume;
            s.pitch = pitch;
            s.clip = clip;
            s.Play();
        }
    }

    /// <summary>
    /// The singleInstance argument takes the place of the singleClipInstance field for this call
    /// only.
    /// </summary>
    public void PlayLocal(AudioClip clip, float volume, float pitch, bool singleInstance)
    {
        if (sources == null)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        if (sources.Length == 0)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        int freeSource = -1;
        if (singleInstance)
        {
            for (int i = 0; i < sources.Length; i++)
            {
                AudioSource source = sources[i];
                if (!source.isPlaying)
                {
                    if (freeSource == -1)
                        freeSource = i;
                }
                else if (source.clip == clip)
                {
                    source.volume = volume;
                    source.pitch = pitch;
                    source.Play();
                    return;
                }
            }
        }
        if (freeSource > -1)
        {
            totalPlayed++;
            sources[freeSource].volume = volume;
            sources[freeSource].pitch = pitch;
            sources[freeSource].clip = clip;
            sources[freeSource].Play();
        }
        else
        {
            AudioSource s = sources[totalPlayed++ % sources.Length];
            s.clip = clip;
            s.volume = volume;
            s.pitch = pitch;
            s.Play();
        }
    }


    /// <summary>
    /// Moves the source to pos and resets volume and pitch to 1, so values left by earlier calls do
    /// not carry over.
    /// </summary>
    public void PlayPositioned(AudioClip clip, Vector3 pos)
    {
        if (positionedSources == null)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        if (positionedSources.Length == 0)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        int freeSource = -1;
        if (singleClipInstance)
        {
            for (int i = 0; i < positionedSources.Length; i++)
            {
                AudioSource source = positionedSources[i];
                if (!source.isPlaying)
                {
                    if (freeSource == -1)
                        freeSource = i;
                }
                else if (source.clip == clip)
                {
                    source.transform.position = pos;
                    source.volume = 1f;
                    source.pitch = 1f;
                    source.Play();
                    return;
                }
            }
        }

        if (freeSource > -1)
        {
            positionedSources[freeSource].transform.position = pos;
            totalPlayed++;
            positionedSources[freeSource].clip = clip;
            positionedSources[freeSource].volume = 1f;
            positionedSources[freeSource].pitch = 1f;
            positionedSources[freeSource].Play();
        }
        else
        {
            AudioSource s = positionedSources[totalPlayed++ % positionedSources.Length];
            s.transform.position = pos;
            s.clip = clip;
            s.volume = 1f;
            s.pitch = 1f;
            s.Play();
        }
    }

    /// <summary>
    /// Volume comes from the caller while pitch is reset to 1.
    /// </summary>
    public void PlayPositioned(AudioClip clip, Vector3 pos, float volume)
    {
        if (positionedSources == null)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        if (positionedSources.Length == 0)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        int freeSource = -1;
        if (singleClipInstance)
        {
            for (int i = 0; i < positionedSources.Length; i++)
            {
                AudioSource source = positionedSources[i];
                if (!source.isPlaying)
                {
                    if (freeSource == -1)
                        freeSource = i;
                }
                else if (source.clip == clip)
                {
                    source.transform.position = pos;
                    source.volume = volume;
                    source.pitch = 1f;
                    source.Play();
                    return;
                }
            }
        }

        if (freeSource > -1)
        {
            positionedSources[freeSource].transform.position = pos;
            totalPlayed++;
            positionedSources[freeSource].clip = clip;
            positionedSources[freeSource].volume = volume;
            positionedSources[freeSource].pitch = 1f;
            positionedSources[freeSource].Play();
        }
        else
        {
            AudioSource s = positionedSources[totalPlayed++ % positionedSources.Length];
            s.transform.position = pos;
            s.clip = clip;
            s.volume = volume;
            s.pitch = 1f;
            s.Play();
        }
    }

    public void PlayPositioned(AudioClip clip, Vector3 pos, float volume, float pitch)
    {
        if (positionedSources == null)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        if (positionedSources.Length == 0)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        int freeSource = -1;
        if (singleClipInstance)
        {
            for (int i = 0; i < positionedSources.Length; i++)
            {
                AudioSource source = positionedSources[i];
                if (!source.isPlaying)
                {
                    if (freeSource == -1)
                        freeSource = i;
                }
                else if (source.clip == clip)
                {
                    source.transform.position = pos;
                    source.volume = volume;
                    source.pitch = pitch;
                    source.Play();
                    return;
                }
            }
        }

        if (freeSource > -1)
        {
            positionedSources[freeSource].transform.position = pos;
            totalPlayed++;
            positionedSources[freeSource].clip = clip;
            positionedSources[freeSource].volume = volume;
            positionedSources[freeSource].pitch = pitch;
            positionedSources[freeSource].Play();
        }
        else
        {
            AudioSource s = positionedSources[totalPlayed++ % positionedSources.Length];
            s.transform.position = pos;
            s.clip = clip;
            s.volume = volume;
            s.pitch = pitch;
            s.Play();
        }
    }

    /// <summary>
    /// Positioned counterpart of the four-argument PlayLocal: singleInstance overrides the field
    /// for this call only.
    /// </summary>
    public void PlayPositioned(AudioClip clip, Vector3 pos, float volume, float pitch, bool singleInstance)
    {
        if (positionedSources == null)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        if (positionedSources.Length == 0)
        {
            Debug.LogWarning(name + " : No AudioSource found !");
            return;
        }
        int freeSource = -1;
        if (singleInstance)
        {
            for (int i = 0; i < positionedSources.Length; i++)
            {
                AudioSource source = positionedSources[i];
                if (!source.isPlaying)
                {
                    if (freeSource == -1)
                        freeSource = i;
                }
                else if (source.clip == clip)
                {
                    source.transform.position = pos;
                    source.volume = volume;
                    source.pitch = pitch;
                    source.Play();
                    return;
                }
            }
        }

        if (freeSource > -1)
        {
            positionedSources[freeSource].transform.position = pos;
            totalPlayed++;
            positionedSources[freeSource].clip = clip;
            positionedSources[freeSource].volume = volume;
            positionedSources[freeSource].pitch = pitch;
            positionedSources[freeSource].Play();
        }
        else
        {
            AudioSource s = positionedSources[totalPlayed++ % positionedSources.Length];
            s.transform.position = pos;
            s.clip = clip;
            s.volume = volume;
            s.pitch = pitch;
            s.Play();
        }
    }

    //SONGS
    public void PlayMIDIExternal(int index)
    {
        // index must lie within loader.fileNames; currentIndex is updated after the play call.
        loader.PlayFromData(loader.fileNames[index]);
        loader.currentIndex = index;
    }
    public void PlayMIDIInternal(int index)
    {
        // Built-in counterpart: the index goes to PlayBuiltIn and is stored in currentIndex the
        // same way.
        loader.PlayBuiltIn(index);
        loader.currentIndex = index;
    }

    //AMBIENCE

    public void AmbienceTransitionClip(AudioClip clip, float fadeTime, float volume, float pitch)
    {
        // A request for the last requested clip is ignored; otherwise the pending fade-out is
        // stopped and a new one begins. lastAmbiClip is updated at once, so the same clip
        // requested again mid-fade is also ignored. fadeTime is used as a lerp speed per second,
        // not a duration.
        if (clip == lastAmbiClip)
        {
            Debug.Log("Ambience clip is already playing: " + clip);
            return;
        }

        if (ambiCo != null)
        {
            StopCoroutine(ambiCo);
        }
        ambiCo = StartCoroutine(StartTransitionAmbience(ambienceSource, fadeTime, clip, volume, pitch));
        lastAmbiClip = clip;
    }

    /// <summary>
    /// Moves volume a fraction speed × deltaTime of the way to zero each frame, so it falls roughly
    /// exponentially. From 0.5 at speed 2 and 60 fps it drops about 3% a frame and passes below
    /// 0.01 after about 115 frames, near two seconds. speed must be positive for the loop to end.
    /// It then swaps clip and pitch, restarts at volume 0 and hands off to FadeIn.
    /// </summary>
    IEnumerator StartTransitionAmbience(AudioSource source, float speed, AudioClip newClip, float targetVol, float targetPitch)
    {
        // Stops a fade-in left from an earlier transition, which would otherwise keep raising the
        // volume while this loop lowers it.
        if (ambiCo_fadein != null)
        {
            StopCoroutine(ambiCo_fadein);
        }
        float curVol = source.volume;
        while (curVol > 0.01)
        {
            curVol = Mathf.Lerp(curVol, 0f, speed * Time.deltaTime);
            source.volume = curVol;
            yield return new WaitForEndOfFrame();
        }
        source.volume = 0;
        source.clip = newClip;
        source.pitch = targetPitch;
        source.Play();
        // The fade-in handle is stored so the next transition can stop it.
        ambiCo_fadein = StartCoroutine(FadeIn(source, speed, targetVol));
        yield return null;
    }

    /// <summary>
    /// Raises volume the same exponential way until it is within 0.01 of targetVol, then sets it
    /// exactly; starting from 0, a targetVol of 0.01 or less skips the loop.
    /// </summary>
    IEnumerator FadeIn(AudioSource source, float speed, float targetVol)
    {
        while (source.volume < targetVol - 0.01f)
        {
            source.volume = Mathf.Lerp(source.volume, targetVol, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        source.volume = targetVol;
        yield return null;
    }

    //SNAPSHOTS

    public void SnapShotTransition(int index, float time)
    {
        // index must lie within snapshots; TransitionTo blends the mixer into that snapshot over
        // time seconds.
        snapshots[index].TransitionTo(time);
    }

    //MUSIC

    public void StopMusic()
    {
        // Stops both MIDI players, whichever one is sounding.
        externalPlayer.MPTK_Stop();
        internalPlayer.MPTK_Stop();
    }
}
