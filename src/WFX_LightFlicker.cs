/*
 * Toggles the light on and off, holding each state until at least time seconds of frame deltaTime
 * have passed.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour
{
	private float timer;
	public float time = 0.05f;

	void Start ()
	{
		timer = time;
		StartCoroutine("Flicker");
	}

	IEnumerator Flicker ()
	{
		while(true)
		{
			light.enabled = !light.enabled;

			do{
				timer -= Time.deltaTime;
				yield return null;
			}while(timer > 0);

			timer = time;
		}
	}
}
