/*
 * Plays clips through a pool of AudioSources kept on child objects, growing the pool on demand,
 * and mutes or unmutes all audio through AudioListener.volume. Awake publishes the instance, and
 * Start applies the saved on/off flag from GameDatabase.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	private static SoundManager instance;
	private List<AudioSource> audioSourcePool = new List<AudioSource>();

	public static SoundManager Instance { get { return instance; } }

	// Priorities handed to AudioSource.priority, as PlaySound's default of 128.
	public enum Channel { Interface = 128, TubeEffect = 128 }

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		Sound(GameDatabase.Instance.Sound);
	}

	public void Sound(bool enabled)
	{
		AudioListener.volume = enabled ? 1 : 0;
	}
	
	/// <summary>
	/// Reuse order: a source already playing this clip restarts with the new pitch but keeps its
	/// loop and priority; otherwise the first idle source is used, otherwise a new child source. A
	/// null clip returns null.
	/// </summary>
	public AudioSource PlaySound(AudioClip sound, bool loop = false, float pitch = 1, int priority = 128)
	{
		if (sound == null)
		{
			return null;
		}
		AudioSource emptySource = null;
		foreach (AudioSource source in audioSourcePool)
		{
			if (source.isPlaying)
			{
				if (source.clip == sound)
				{
					source.pitch = pitch;
					source.Play();
					return source;
				}
			}
			else if (emptySource == null)
			{
				emptySource = source;
			}
		}

		if (emptySource != null)
		{
			emptySource.clip = sound;
			emptySource.loop = loop;
			emptySource.pitch = pitch;
			emptySource.priority = priority;
			emptySource.Play();
			return emptySource;
		}

		GameObject go = new GameObject("Sound Source " + (audioSourcePool.Count + 1));
		go.transform.parent = transform;
		AudioSource newSource = go.AddComponent<AudioSource>();
		audioSourcePool.Add(newSource);

		newSource.clip = sound;
		newSource.loop = loop;
		newSource.pitch = pitch;
		newSource.priority = priority;
		Sound(GameDatabase.Instance.Sound);
		newSource.Play();
		return newSource;
	}

	public void KillAllSounds()
	{
		foreach(AudioSource s in audioSourcePool)
			s.Stop();
	}

	public void ToggleSound() {
		bool toggle = !(GameDatabase.Instance.Sound);
		Sound(toggle);
		GameDatabase.Instance.Sound = toggle;
	}
}
