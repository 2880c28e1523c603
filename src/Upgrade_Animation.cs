/*
 * After a 0.2 second wait, plays this object's animation if the Player is below height 5, and
 * otherwise removes this component.
 */
using UnityEngine;

public class Upgrade_Animation : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Invoke("DelayStart",0.2f);
	}
	
	private void DelayStart(){
		Transform target = GameObject.FindWithTag("Player").transform;
		
		if(target.position.y < 5) {
			animation.Play();
		}else{
			Destroy(this);
		}
	}
	
	void PlayAudio(){
		// Skips Play while the clip is running so the sound is not restarted.
		if(!audio.isPlaying){
			audio.Play();
		}
	}
}
