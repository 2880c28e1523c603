/*
 * Plays intro clips in order. A click triples the current clip's speed and turns the collider off.
 * GoToNext, expected at a clip's end, starts the next clip at normal speed, and after the last one
 * asks the Transition object to load MainMenu.
 */
using UnityEngine;

public class Manage_Intro_Animation : MonoBehaviour {

	int index;
	public AnimationClip[] anims;

	// Use this for initialization
	void Start () {
		animation.clip = anims[index];
		animation.Play();
	}
	
	void OnClickUp(){
		animation[animation.clip.name].speed = 3;
		collider2D.enabled = false;
	}

	void GoToNext(){
		
		index ++;
		if(index >= anims.Length){
			// load main menu

			transform.Find("/Transition").SendMessage("NextLevelToLoad","MainMenu");

		}else{
			animation.clip = anims[index];
			animation[animation.clip.name].speed = 1;
			animation.Play();
			collider2D.enabled = true;
		}

	}
}
