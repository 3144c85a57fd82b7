using UnityEngine;

/// <summary>
/// Effect prefabs (Resources/Effects/, named as EffectEnum), loaded once by LoadEffects (or on
/// first use) and instantiated at a position. The copies keep Unity's "(Clone)" names, which
/// code searches for (e.g. "E_SlowDown(Clone)").
/// </summary>
public static class EffectManager
{
	static GameObject[] prefabs = new GameObject[System.Enum.GetValues(typeof(EffectEnum)).Length];

	public static void LoadEffects()
	{
		foreach (EffectEnum e in System.Enum.GetValues(typeof(EffectEnum)))
		{
			getPref(e);
		}
	}

	static GameObject getPref(EffectEnum e)
	{
		if (prefabs[(int)e] == null)
		{
			prefabs[(int)e] = Resources.Load("Effects/" + e.ToString()) as GameObject;
		}
		return prefabs[(int)e];
	}

	public static GameObject initPref(EffectEnum e, Vector3 pos)
	{
		GameObject pref = getPref(e);
		return Object.Instantiate(pref, pos, pref.transform.rotation) as GameObject;
	}

	/// <summary>
	/// n is the sorting order given to the effect's particles (as ParticleRenderOder does), so
	/// the hit blood (n = 5) draws in front of the monster.
	/// </summary>
	public static GameObject initPref(EffectEnum e, Vector3 pos, Quaternion rot, int n)
	{
		GameObject effect = Object.Instantiate(getPref(e), pos, rot) as GameObject;
		ParticleSystem[] particles = effect.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].renderer.sortingOrder = n;
		}
		return effect;
	}
}
