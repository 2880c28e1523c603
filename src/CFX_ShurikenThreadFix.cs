/*
 * Each time it is enabled, it turns off emission on every particle system in its hierarchy. One
 * frame later it turns emission back on and restarts them all, children included.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	private ParticleSystem[] systems;

	void OnEnable ()
	{
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem ps in systems)
			ps.enableEmission = false;
		StartCoroutine("WaitFrame");
	}

	IEnumerator WaitFrame ()
	{
		yield return null;
		foreach(ParticleSystem ps in systems)
		{
			ps.enableEmission = true;
			ps.Play(true);
		}
	}
}
