using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sound clips by name, loaded once from Resources/Sounds/. LoadSounds preloads the SoundsEnum
/// clips; any other name (DB sound columns, "combo"+n) is loaded on its first use and kept.
/// An unknown name gives null.
/// </summary>
public static class SoundsManager
{
	static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	public static void LoadSounds()
	{
		foreach (string name in System.Enum.GetNames(typeof(SoundsEnum)))
		{
			getByName(name);
		}
	}

	public static AudioClip getByName(string name)
	{
		AudioClip clip;
		if (!clips.TryGetValue(name, out clip))
		{
			clip = Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip;
			clips[name] = clip;
		}
		return clip;
	}

	public static AudioClip getByName(SoundsEnum name)
	{
		return getByName(name.ToString());
	}
}
