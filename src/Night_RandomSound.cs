/*
 * Replays this object's AudioSource after random whole-second delays from minSec up to, not
 * including, maxSec.
 */
using UnityEngine;

public class Night_RandomSound : MonoBehaviour {

	public int minSec =10;
	public int maxSec =20;
	
	// Use this for initialization
	void Start () {
		Invoke("PlaySound", Random.Range(minSec, maxSec));	
	}
	
	void PlaySound() {
		audio.Play();
		Invoke("PlaySound", Random.Range(minSec, maxSec));
	}
}
