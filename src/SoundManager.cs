/*
 * Lazily creates one shared instance, though the public constructor lets callers make more.
 */
using UnityEngine;

public class SoundManager
{
	private static SoundManager instance;
	public SoundManager()
	{
	}
	public static SoundManager Instance()
	{
		if (instance == null)
			instance = new SoundManager();
		return instance;
	}
	public static void SetVolume(float vol)
	{
		// The change is global; 0 mutes all audio and 1 is full volume.
		AudioListener.volume = vol;// Set the default audio listener volume
	}
}
