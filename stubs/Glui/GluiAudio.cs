// Stand-in for the Glui UI framework's audio (LantanoSoundThemePlayer, USoundThemeManager, USoundThemeEventClip,
// UMusicManager): plain holders of what would be playing; no sound is made.
using System.Collections.Generic;
using UnityEngine;

public class USoundThemeEventClip
{
	public string EventName;
	public bool Playing = true;
	public bool Mute;

	public void Stop()
	{
		Playing = false;
	}
}

/// <summary>Plays the events of a sound theme.</summary>
public class LantanoSoundThemePlayer : MonoBehaviour
{
	public enum PlayOnEventEnum
	{
		OnStart,
		OnEnable,
		CodeTriggered
	}

	public PlayOnEventEnum PlayLoadedEventOn;
	public string soundThemeKey;
	private readonly List<USoundThemeEventClip> mPlaying = new List<USoundThemeEventClip>();

	public USoundThemeEventClip PlaySoundEvent(string eventName)
	{
		return PlaySoundEvent(eventName, soundThemeKey);
	}

	public USoundThemeEventClip PlaySoundEvent(string eventName, string themeKey)
	{
		USoundThemeEventClip clip = new USoundThemeEventClip { EventName = eventName };
		mPlaying.RemoveAll(c => !c.Playing);
		mPlaying.Add(clip);
		return clip;
	}

	public void StopPlayingSoundEventSingleOccurrence(string eventName)
	{
		USoundThemeEventClip clip = mPlaying.Find(c => c.Playing && c.EventName == eventName);
		if (clip != null)
		{
			clip.Stop();
		}
	}
}

/// <summary>Keeps the sound themes loaded by key; the scene's one instance.</summary>
public class USoundThemeManager : MonoBehaviour
{
	private readonly HashSet<string> mLoaded = new HashSet<string>();

	public void GetSoundTheme(string themeKey)
	{
		if (!string.IsNullOrEmpty(themeKey))
		{
			mLoaded.Add(themeKey);
		}
	}
}

/// <summary>The music track playing, by its event key; the scene's one instance.</summary>
public class UMusicManager : MonoBehaviour
{
	public string Playing;
	public bool Paused;

	public void PlayByKey(string key)
	{
		Playing = key;
		Paused = false;
	}

	public void StopAllButStingers()
	{
		Playing = null;
	}

	public void Pause()
	{
		Paused = true;
	}

	public void Resume()
	{
		Paused = false;
	}
}
