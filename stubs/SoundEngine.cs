using System.Collections.Generic;
using UnityEngine;

// Stand-in for the sound engine: records what plays and what music is on; no audio is made.
public class SoundEngine
{
	public List<string> m_playedSounds = new List<string>();
	public string m_music;
	public Queue<string> m_musicQueue = new Queue<string>();
	public bool m_soundsMuted;

	/// <summary>
	/// A muted engine plays no sound effects; music is not affected.
	/// </summary>
	public void muteSounds(bool mute)
	{
		m_soundsMuted = mute;
	}

	public void playSound(AudioClip clip, float volume, bool loop = false, float a = -1f, string b = null, bool c = false)
	{
		if (!m_soundsMuted)
			m_playedSounds.Add(clip.name);
	}

	public void playMusic(AudioClip clip, float volume, string name, bool loop)
	{
		m_musicQueue.Clear();
		m_music = clip.name;
	}

	public void enqueueMusic(AudioClip clip, float volume, string name, bool loop)
	{
		m_musicQueue.Enqueue(clip.name);
	}

	public void stopMusic()
	{
		m_musicQueue.Clear();
		m_music = null;
	}

	public void removeAllSounds()
	{
		m_playedSounds.Clear();
	}
}
