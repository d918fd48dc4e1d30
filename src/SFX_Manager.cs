/*
 * Cross-fades background music and ambience clips on two audio sources. Most public methods ignore
 * a clip equal to the last one requested, stop that channel's running fade-out coroutine and start
 * a new one. The fade-out swaps the clip, plays it and launches a separate fade-in coroutine.
 * Music fades by stepping AudioSource.volume, while ambience fades the mixer's "AmbienceVolume"
 * parameter in decibels. Each fade-out first stops any pending fade-in, so a new request takes
 * over whichever phase is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SFX_Manager : MonoBehaviour
{
	[Header("Transition Settings")]
	public float transitionSpeed = 1.0f;
	public float ambienceVolume = 0.15f;
	public float musicVolume = 0.3f;
	[Header("Music")]
	public AudioSource musicSource;	
	public AudioClip[] musicClips;
	[Header("Ambience")]
	public AudioSource ambienceSource;
	public AudioMixer ambienceMixer;
	public AudioClip[] ambienceClips;

	/// <summary>
	/// musicCo and ambiCo hold the fade-out phase started by the public methods; the _fadein
	/// handles hold the follow-up phase, which those methods never stop directly.
	/// </summary>
	Coroutine musicCo;
	Coroutine musicCo_fadein;
	Coroutine ambiCo;
	Coroutine ambiCo_fadein;

	/// <summary>
	/// Last clip requested per channel, set as soon as a transition starts rather than when it is
	/// heard, so asking for the same clip mid-fade is logged and ignored.
	/// </summary>
	AudioClip lastAmbiClip;
	AudioClip lastMusicClip;
	[HideInInspector] public float defaultMusicVol;
	[HideInInspector] public float defaultAmbienceVol;

	public void Start()
	{
		// Seeding from the clips already on the sources makes a first request for the scene's
		// starting clip count as already playing.
		lastAmbiClip = ambienceSource.clip;
		lastMusicClip = musicSource.clip;

		defaultMusicVol = musicVolume;
		defaultAmbienceVol = ambienceVolume;
	}

	//Ambience Clip based
	public void AmbienceTransition(int clipIndex)
	{
		// Only a null slot reaches the else branch; clipIndex itself must be inside the array or
		// the lookup throws.
		if (ambienceClips[clipIndex] != null)
		{
			if (ambienceClips[clipIndex] != lastAmbiClip)
			{ 
				if (ambiCo != null)
				{
					StopCoroutine(ambiCo);
				}
				ambiCo = StartCoroutine(StartTransitionAmbience(ambienceMixer, ambienceSource, transitionSpeed, ambienceClips[clipIndex], ambienceVolume));
				lastAmbiClip = ambienceClips[clipIndex];
			}
			else { Debug.Log("Ambience clip is already playing: " + ambienceClips[clipIndex]); }
		}
		else { Debug.Log("Index is out of range"); }
	}

	//Music Clip based
	public void MusicTransition(int clipIndex)
	{
		if (musicClips[clipIndex] != null)
		{
			if (musicClips[clipIndex] != lastMusicClip)
			{
				if (musicCo != null)
				{
					StopCoroutine(musicCo);
				}
				musicCo = StartCoroutine(StartTransitionMusic(musicSource, transitionSpeed, musicClips[clipIndex], musicVolume));
				lastMusicClip = musicClips[clipIndex];
			}
			else { Debug.Log("Music clip is already playing: " + musicClips[clipIndex]); }
		}
		else { Debug.Log("Index is out of range"); }
	}

	//Music Clip based with custom transition speed
	public void MusicTransition(int clipIndex, float fadeTime)
	{
		if (musicClips[clipIndex] != null)
		{
			if (musicClips[clipIndex] != lastMusicClip)
			{
				if (musicCo != null)
				{
					StopCoroutine(musicCo);
				}
				musicCo = StartCoroutine(StartTransitionMusic(musicSource, fadeTime, musicClips[clipIndex], musicVolume));
				lastMusicClip = musicClips[clipIndex];
			}
			else { Debug.Log("Music clip is already playing: " + musicClips[clipIndex]); }
		}
		else { Debug.Log("Index is out of range"); }
	}

	//Music Clip based with transition speed
	public void MusicTransitionClip(AudioClip clip, float fadeTime)
	{
		if (clip != lastMusicClip)
		{
			if (musicCo != null)
			{
				StopCoroutine(musicCo);
			}
			musicCo = StartCoroutine(StartTransitionMusic(musicSource, fadeTime, clip, musicVolume));
			lastMusicClip = clip;
		}
		else { Debug.Log("Music clip is already playing: " + clip); }

	}

	//Music Clip based
	public void MusicTransitionClip(AudioClip clip)
	{
		if (clip != lastMusicClip)
		{
			if (musicCo != null)
			{
				StopCoroutine(musicCo);
			}
			musicCo = StartCoroutine(StartTransitionMusic(musicSource, transitionSpeed, clip, musicVolume));
			lastMusicClip = clip;
		}
		else { Debug.Log("Music clip is already playing: " + clip); }
	}

	//Ambience Clip based with transition speed
	public void AmbienceTransitionClip(AudioClip clip, float fadeTime, bool gustOn)
	{
		if (clip != lastAmbiClip)
		{
			if (ambiCo != null)
			{
				StopCoroutine(ambiCo);
			}

			ambiCo = StartCoroutine(StartTransitionAmbience(ambienceMixer, ambienceSource, fadeTime, clip, ambienceVolume));
			lastAmbiClip = clip;
		}
		else { Debug.Log("Ambience clip is already playing: " + clip); }
	}

	//Ambience Clip based
	public void AmbienceTransitionClip(AudioClip clip, bool gustOn)
	{
		if (clip != lastAmbiClip)
		{
			if (ambiCo != null)
			{
				StopCoroutine(ambiCo);
			}
			
			ambiCo = StartCoroutine(StartTransitionAmbience(ambienceMixer, ambienceSource, transitionSpeed, clip, ambienceVolume));
			lastAmbiClip = clip;
		}
		else { Debug.Log("Ambience clip is already playing: " + clip); }
	}

	/// <summary>
	/// Works like MusicTransition(int, float) but skips the last-clip check, so the current clip
	/// can be faded out and back in.
	/// </summary>
	public void MusicTransitionOverride(int clipIndex, float fadeTime)
	{
		if (musicClips[clipIndex] != null)
		{
				if (musicCo != null)
				{
					StopCoroutine(musicCo);
				}
				musicCo = StartCoroutine(StartTransitionMusic(musicSource, fadeTime, musicClips[clipIndex], musicVolume));
				lastMusicClip = musicClips[clipIndex];
		}
		else { Debug.Log("Index is out of range"); }
	}

	IEnumerator StartTransitionMusic(AudioSource source, float speed, AudioClip newClip,float targetVol)
    {
		// Stopping the previous fade-in keeps it from raising the volume while this loop lowers
		// it.
		if (musicCo_fadein != null) { StopCoroutine(musicCo_fadein); }
		// Lerp moves the volume a fraction speed * deltaTime of the way to zero each frame: at
		// speed 1 and 60 fps, 0.3 becomes about 0.295 after one frame. Lerp clamps a fraction of 1
		// or more, which silences the source at once.
		while (source.volume > 0.01f)
		{
			source.volume = Mathf.Lerp(source.volume, 0.0f, speed * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		source.volume = 0.0f;
		source.clip = newClip;
		source.Play();

		// This runs as its own coroutine, so stopping musicCo after this point no longer halts the
		// fade-in.
		musicCo_fadein = StartCoroutine(FadeIn(source, speed, targetVol));

		yield return null;
    }

	IEnumerator StartTransitionAmbience(AudioMixer mixer, AudioSource source, float speed, AudioClip newClip, float targetVol)
	{
		if (ambiCo_fadein != null) { StopCoroutine(ambiCo_fadein); }
		float curMixerVol = 0;
		mixer.GetFloat("AmbienceVolume", out curMixerVol);
		// The fade aims at -80 dB but exits at -60 and then snaps to -80, which skips the slow
		// tail of the easing.
		while (curMixerVol > -60.0f)
		{
			mixer.SetFloat("AmbienceVolume", Mathf.Lerp(curMixerVol, -80.0f, speed * Time.deltaTime));
			mixer.GetFloat("AmbienceVolume", out curMixerVol);
			yield return new WaitForEndOfFrame();
		}
		mixer.SetFloat("AmbienceVolume", -80.0f);
		source.clip = newClip;
		// Pitch is reset so the new clip plays at normal speed whatever pitch the source had
		// before.
		source.pitch = 1.0f;
		source.Play();

		ambiCo_fadein = StartCoroutine(FadeInMixer(mixer, speed, targetVol));

		yield return null;
	}

	IEnumerator FadeIn(AudioSource source,float speed, float targetVol)
    {
		while (source.volume < targetVol - 0.01f)
        {
			source.volume = Mathf.Lerp(source.volume, targetVol, speed * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		source.volume = targetVol;
		yield return null;
	}

	IEnumerator FadeInMixer(AudioMixer mixer, float speed, float targetVol)
	{
		float curMixerVol = 0;
		// targetVol is a linear volume (0.15 by default); the mixer value is in decibels, with -80 dB
		// as its floor.
		targetVol = Mathf.Max(-80.0f, Mathf.Log10(targetVol) * 20.0f);
		// The conversion above turns the default 0.15 into 20 * log10(0.15), about -16.5 dB. A
		// volume of 1 gives 0 dB, and 0 gives negative infinity, which Max raises to -80.
		mixer.GetFloat("AmbienceVolume", out curMixerVol);
		while (curMixerVol < targetVol - 0.01f)
		{
			mixer.SetFloat("AmbienceVolume", Mathf.Lerp(curMixerVol, targetVol, speed * Time.deltaTime));
			mixer.GetFloat("AmbienceVolume", out curMixerVol);
			yield return new WaitForEndOfFrame();
		}

		mixer.SetFloat("AmbienceVolume", targetVol);
		yield return null;
	}
}
