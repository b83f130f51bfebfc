using UnityEngine;
using System.Collections;

public class SoundManager : Singleton<SoundManager>
{
	public enum SoundType
	{
		GameSounds,
		VO
	}

	/// <summary>
	/// Plays the clip once after delay and returns its length; 0 when there is no such clip.
	/// </summary>
	public float PlaySoundFromResources(string path, SoundType type, float volume = 1, float pitch = 1, float delay = 0)
	{
		AudioSource source = AddSource(path, type);
		if (source == null)
		{
			return 0;
		}
		source.volume = volume;
		source.pitch = pitch;
		StartCoroutine(PlayOnce(source, delay));
		return source.clip.length;
	}

	IEnumerator PlayOnce(AudioSource source, float delay)
	{
		yield return new WaitForSeconds(delay);
		source.Play();
		yield return new WaitForSeconds(source.clip.length / source.pitch);
		Destroy(source);
	}

	/// <summary>
	/// A looping source playing the clip, null when there is no such clip.
	/// </summary>
	public AudioSource PlayLoopingSoundFromResources(string path, SoundType type)
	{
		AudioSource source = AddSource(path, type);
		if (source != null)
		{
			source.loop = true;
			source.Play();
		}
		return source;
	}

	public void RemoveAndDestroyLoopingSound(AudioSource source)
	{
		source.Stop();
		Destroy(source);
	}

	AudioSource AddSource(string path, SoundType type)
	{
		AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
		if (clip == null)
		{
			UtilScript.Log("No " + type + " sound at " + path);
			return null;
		}
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		return source;
	}
}
