using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the looping menu music and named sound clips from the audio resource folder. The music
/// and sound switches are saved, and both default to on.
/// </summary>
public class AudioManager : GlobalSingleton<AudioManager>
{
	private AudioSource mMusic;
	private Dictionary<string, AudioSource> mSounds = new Dictionary<string, AudioSource>();

	public bool isMusicOn
	{
		get { return Tools.GetBool(PrefsKey.MUSIC, true); }
		set
		{
			Tools.SetBool(PrefsKey.MUSIC, value);
			if (!value && mMusic != null)
				mMusic.Stop();
		}
	}

	public bool isSoundOn
	{
		get { return Tools.GetBool(PrefsKey.SOUND, true); }
		set
		{
			Tools.SetBool(PrefsKey.SOUND, value);
			// Muted, not stopped: a loop the game holds as playing is heard again when sound is back on.
			foreach (var source in mSounds.Values)
			{
				if (source != null)
					source.mute = !value;
			}
		}
	}

	/// <summary>
	/// Restarts the menu track from the beginning, looping, whenever music is on.
	/// </summary>
	public void PlayMusic(float volume)
	{
		if (!isMusicOn)
			return;
		if (mMusic == null)
			mMusic = mGO.AddComponent<AudioSource>();
		mMusic.clip = Resources.Load<AudioClip>(ResPath.AUDIO + Audio.MENU);
		mMusic.loop = true;
		mMusic.volume = volume;
		mMusic.Play();
	}

	public void PlaySound(string name)
	{
		PlaySound(name, false, 1f);
	}

	public void PlaySound(string name, bool loop)
	{
		PlaySound(name, loop, 1f);
	}

	public void PlaySound(string name, float volume)
	{
		PlaySound(name, false, volume);
	}

	/// <summary>
	/// Each clip name has its own source, so playing a name again restarts it.
	/// </summary>
	public void PlaySound(string name, bool loop, float volume)
	{
		if (string.IsNullOrEmpty(name))
			return;
		AudioSource source;
		if (!mSounds.TryGetValue(name, out source) || source == null)
		{
			source = mGO.AddComponent<AudioSource>();
			source.clip = Resources.Load<AudioClip>(ResPath.AUDIO + name);
			mSounds[name] = source;
		}
		source.loop = loop;
		source.volume = volume;
		source.mute = !isSoundOn;
		source.Play();
	}

	/// <summary>
	/// A null or never played name does nothing.
	/// </summary>
	public void StopSound(string name)
	{
		AudioSource source;
		if (name != null && mSounds.TryGetValue(name, out source) && source != null)
			source.Stop();
	}

	public void SetSoundVolume(string name, float volume)
	{
		AudioSource source;
		if (name != null && mSounds.TryGetValue(name, out source) && source != null)
			source.volume = volume;
	}
}
