/*
 * Turns HSound values into clips named after the sound and passes music calls to the sound engine.
 * Play and enqueue do nothing while the music preference is off, but stop always reaches the
 * engine.
 */
using UnityEngine;

/// <summary>
/// The game's sounds and music, by HSound.
/// </summary>
public static class AudioStorage
{
	public static AudioClip get(HSound sound)
	{
		AudioClip clip = new AudioClip();
		clip.name = sound.ToString();
		return clip;
	}

	public static void playMusic(HSound sound, float volume, string name, bool loop)
	{
		if (Options.pref_musicOn)
		{
			Main.m_soundEngine.playMusic(get(sound), volume, name, loop);
		}
	}

	public static void enqueueMusic(HSound sound, float volume, string name, bool loop)
	{
		if (Options.pref_musicOn)
		{
			Main.m_soundEngine.enqueueMusic(get(sound), volume, name, loop);
		}
	}

	public static void stopMusic()
	{
		Main.m_soundEngine.stopMusic();
	}
}
