/*
 * Plays the enter clip on OnStartLevel and the exit clip on OnEndLevel.
 */
using UnityEngine;

public class LevelMenu_UIAnimation : MonoBehaviour {
	
	public AnimationClip enter;
	public AnimationClip exit;
	
	void OnStartLevel(){
		
		animation.Play(enter.name);
	}
	
	void OnEndLevel(){
		
		animation.Play(exit.name);
	}

}
