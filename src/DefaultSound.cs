/*
 * On click, sends Default to each listed sound object in array order.
 */
using UnityEngine;

public class DefaultSound : MonoBehaviour {
	public Transform[] sounds;
	void Start () {
	
	}
	void OnClickUp () {
		for(int i=0;i<sounds.Length;i++){
			sounds[i].SendMessage("Default");
		}
	}
}
