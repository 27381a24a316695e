using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the audio sources of the game, on one object that lives through scene changes.
/// - One shot sounds: each clip has one source of its own, so playing a clip again restarts it
///   instead of stacking copies of it.
/// - Looping sounds get a source of their own, which is reused once it has been stopped.
/// - Exclusive sources are lent to a requester until it returns them.
/// A clip can have an alternate version in Resources/Audio/alternates/ with the same name,
/// which is played in its place.
/// </summary>
public static class AudioManager
{
	private const string AlternatesPath = "Audio/alternates/";

	private static GameObject audioRoot;
	private static readonly Dictionary<AudioClip, AudioSource> clipSources = new Dictionary<AudioClip, AudioSource>();
	private static readonly List<AudioSource> loopingSources = new List<AudioSource>();
	private static readonly Dictionary<AudioSource, Object> lentSources = new Dictionary<AudioSource, Object>();
	private static readonly Stack<AudioSource> freeSources = new Stack<AudioSource>();
	private static readonly Dictionary<string, AudioClip> alternates = new Dictionary<string, AudioClip>();

	private static GameObject Root
	{
		get
		{
			if (audioRoot == null)
			{
				audioRoot = new GameObject("AudioManager");
				Object.DontDestroyOnLoad(audioRoot);
				clipSources.Clear();
				loopingSources.Clear();
				lentSources.Clear();
				freeSources.Clear();
			}
			return audioRoot;
		}
	}

	public static AudioClip GetAlternateIfAny(AudioClip clip)
	{
		if (clip == null)
		{
			return null;
		}

		AudioClip alternate;
		if (!alternates.TryGetValue(clip.name, out alternate))
		{
			alternate = Resources.Load<AudioClip>(AlternatesPath + clip.name);
			alternates[clip.name] = alternate;
		}
		return alternate != null ? alternate : clip;
	}

	public static AudioSource PlayClip(AudioClip clip, float volume = 1f)
	{
		if (clip == null)
		{
			return null;
		}

		GameObject root = Root;
		AudioSource source;
		if (!clipSources.TryGetValue(clip, out source) || source == null)
		{
			source = root.AddComponent<AudioSource>();
			clipSources[clip] = source;
		}

		source.Stop();
		source.clip = GetAlternateIfAny(clip);
		source.loop = false;
		source.volume = volume;
		source.Play();
		return source;
	}

	public static AudioSource PlayLooping(AudioClip clip, bool useAlternate = true)
	{
		if (clip == null)
		{
			return null;
		}

		GameObject root = Root;
		AudioSource source = null;
		foreach (AudioSource looping in loopingSources)
		{
			if (looping != null && !looping.isPlaying)
			{
				source = looping;
				break;
			}
		}
		if (source == null)
		{
			source = root.AddComponent<AudioSource>();
			loopingSources.Add(source);
		}

		source.clip = useAlternate ? GetAlternateIfAny(clip) : clip;
		source.loop = true;
		source.volume = 1f;
		source.Play();
		return source;
	}

	public static AudioSource GetExclusiveSource(Object requester)
	{
		GameObject root = Root;
		AudioSource source = null;
		while (source == null && freeSources.Count > 0)
		{
			source = freeSources.Pop();
		}
		if (source == null)
		{
			source = root.AddComponent<AudioSource>();
		}

		lentSources[source] = requester;
		return source;
	}

	public static void ReturnExclusiveSource(AudioSource source)
	{
		if (source == null || !lentSources.Remove(source))
		{
			return;
		}

		source.Stop();
		source.clip = null;
		source.loop = false;
		source.volume = 1f;
		source.pitch = 1f;
		freeSources.Push(source);
	}
}
