/*
 * Keeps global music and sound on/off flags plus registries of the AudioSources played through it,
 * so flipping a flag mutes or unmutes every registered source at once. Awake publishes the scene's
 * instance, whose background and buttons sources back the convenience methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	public static AudioController instance;
	
	public AudioSource background;
	public AudioSource buttons;

	static bool isMusic = true;
	public static bool IsMusic
	{
		get { return isMusic; }
		set
		{
			// Only a real change reaches MuteMusic; the flag is static, so it outlives scene loads
			// and applies to sources registered later.
			if(isMusic != value)
			{
				isMusic = value;
				MuteMusic(!isMusic);
			}
		}
	}
	static bool isSound = true;
	public static bool IsSound
	{
		get { return isSound; }
		set
		{
			if(isSound != value)
			{
				isSound = value;
				MuteSounds(!isSound);
			}
		}
	}

	private static List<AudioSource> musics = new List<AudioSource>(0);
	private static List<AudioSource> sounds = new List<AudioSource>(0);
	public void Awake()
	{
		instance = this;
	}
	
	#region Static Methods
	public static void Play(AudioSource source, AudioClip clip=null)
	{
		if(clip != null)
			source.clip = clip;
		source.Play();
	}

	public static void Stop(AudioSource source)
	{
		source.Stop();
	}

	/// <summary>
	/// Plays the music
	/// </summary>
	/// <returns>The music index.</returns>
	/// <param name="source">Source.</param>
	public static int PlayMusic(AudioSource source, AudioClip clip=null)
	{
		// A new source takes the current flag before playing, so it starts muted when music is
		// off.
		source.mute = !isMusic;
		Play(source, clip);

		// An already listed source keeps its index; otherwise the first null slot is reused (a
		// destroyed Unity object also compares equal to null), else the source is appended, and
		// the returned index is its slot.
		int index = musics.IndexOf(source);

		if(index >= 0)
			return index;

		for(int i = 0; i < musics.Count; ++i)
		{
			if(musics[i] == null)
			{
				musics[i] = source;
				return i;
			}
		}

		musics.Add(source);
		return musics.Count - 1;
	}

	public static int PlaySound(AudioSource source, AudioClip clip=null)
	{
		// Same registration as PlayMusic, against the sounds list and the isSound flag.
		source.mute = !isSound;
		Play(source, clip);

		int index = sounds.IndexOf(source);
		
		if(index >= 0)
			return index;
		
		for(int i = 0; i < sounds.Count; ++i)
		{
			if(sounds[i] == null)
			{
				sounds[i] = source;
				return i;
			}
		}
		
		sounds.Add(source);
		return sounds.Count - 1;
	}

	/// <summary>
	/// Mutes the music.
	/// </summary>
	/// <param name="mute">If set to <c>true</c> mute.</param>
	public static void MuteMusic(bool mute)
	{
		for(int i = 0; i < musics.Count; ++i)
		{
			if(musics[i] != null)
				musics[i].mute = mute;
		}
	}

	/// <summary>
	/// Mutes the sounds.
	/// </summary>
	/// <param name="mute">If set to <c>true</c> mute.</param>
	public static void MuteSounds(bool mute)
	{
		for(int i = 0; i < sounds.Count; ++i)
		{
			if(sounds[i] != null)
				sounds[i].mute = mute;
		}
	}
	
	public static void ButtonSound()
	{
		if (instance)
		{
			// Stopping first makes rapid presses restart the click from its beginning.
			Stop(instance.buttons);
			PlaySound(instance.buttons);
		}
	}
	
	public static void BackgroundMusic()
	{
		// Skips when the track is already playing, so repeated calls do not restart it.
		if (instance && !instance.background.isPlaying)
			PlayMusic(instance.background);
	}
	
	public static void BackgroundMusicVolume(float volume)
	{
		if(instance)
			instance.background.volume = volume;
	}
	#endregion
}
