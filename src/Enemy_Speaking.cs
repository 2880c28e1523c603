/*
 * Assigns one clip, picked at random from audioes, to the audio source at start. The integer
 * Random.Range excludes its upper bound, so every index is valid.
 */
using UnityEngine;

public class Enemy_Speaking : MonoBehaviour {

	public AudioClip[] audioes;
	
	void Start () {
		audio.clip=audioes[Random.Range(0,audioes.Length)];
	}
}
