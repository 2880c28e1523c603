/*
 * Gives this object's AudioSource one random clip when it wakes.
 */
using UnityEngine;

public class RandomSound : MonoBehaviour {
	
	public AudioClip[] audioes;
	
	void Awake () {
		if(audioes.Length > 0){
			audio.clip = audioes[Random.Range(0,audioes.Length)];
		}
	}
	
	void Update () {
	
	}
}
