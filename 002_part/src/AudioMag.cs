/*
 * Keeps one looping music source and a pool of twenty one-shot effect sources on the same object,
 * all created in Awake. Effects are looked up by name in a dictionary filled from every AudioClip
 * under the "3.Sounds" resources folder. Music clips are loaded on demand from "2.Music/". One
 * shared volume applies to both, and SetVolume restarts the music at the new level.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioMag : MonoBehaviour
{
	private float FVolume = 1f;

	private AudioSource FMusic;

	private AudioClip FAudioClip;

	private AudioSource[] FAudioAy = new AudioSource[20];

	private Dictionary<string, AudioClip> aDic = new Dictionary<string, AudioClip>();

	/// <summary>
	/// Returns the first slot that is empty or idle, or -1 when all 20 are busy, in which case
	/// PlayAudio drops the effect instead of cutting another off.
	/// </summary>
	private int GetAudioNum()
	{
		for (int i = 0; i < FAudioAy.Length; i++)
		{
			if (!FAudioAy[i] || (FAudioAy[i] && !FAudioAy[i].isPlaying))
			{
				return i;
			}
		}
		return -1;
	}

	private void Awake()
	{
		FMusic = gameObject.AddComponent<AudioSource>();
		FMusic.playOnAwake = false;
		FMusic.loop = true;
		for (int i = 0; i < FAudioAy.Length; i++)
		{
			FAudioAy[i] = gameObject.AddComponent<AudioSource>();
			FAudioAy[i].playOnAwake = false;
			FAudioAy[i].loop = false;
		}
		foreach (Object clip in Resources.LoadAll("3.Sounds", typeof(AudioClip)))
		{
			// Clip names must be unique, since Dictionary.Add throws on a repeated key.
			aDic.Add(clip.name, (AudioClip)clip);
		}
	}

	public void SetVolume(float pVolume)
	{
		FVolume = pVolume;
		PlayMusic();
	}

	public void PlayMusic(string pString)
	{
		if (FMusic)
		{
			if (FMusic.audio.clip)
			{
				// A different name loads the new clip. The same name keeps the current clip, and
				// PlayMusic restarts it.
				if (FMusic.audio.clip.name != pString)
				{
					FAudioClip = Resources.Load("2.Music/" + pString, typeof(AudioClip)) as AudioClip;
					FMusic.clip = FAudioClip;
				}
			}
			else
			{
				FMusic.clip = (Resources.Load("2.Music/" + pString, typeof(AudioClip)) as AudioClip);
			}
			PlayMusic();
		}
	}

	public void PlayMusic()
	{
		FMusic.volume = FVolume;
		FMusic.Play();
	}

	public void PauseMusic()
	{
		FMusic.Pause();
	}

	public void PlayAudio(string pString)
	{
		int audioNum = GetAudioNum();
		if (audioNum >= 0)
		{
			// An unknown name throws KeyNotFoundException, which is caught here and logged.
			try
			{
				FAudioAy[audioNum].clip = aDic[pString];
			}
			catch
			{
				Debug.Log(pString + " Sound Error!");
			}
			// Volume zero skips playback; otherwise the effect plays at FVolume.
			if (FVolume != 0f)
			{
				FAudioAy[audioNum].volume = FVolume;
				FAudioAy[audioNum].Play();
			}
		}
	}
}
