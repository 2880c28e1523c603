/*
 * Fades a blur overlay in or out by animation and switches its 2D collider with it; in a main menu
 * scene it plays its default animation on start.
 */
using UnityEngine;

public class Blur : MonoBehaviour {

	// Use this for initialization
	void Start () {

		if(Application.loadedLevelName.Contains("MainMenu")){
			animation.Play();
		}

	}
	
	void Visible(){
		// Dividing by the time scale keeps the fade at real-time speed, e.g. a time scale of 0.5
		// gives speed 2.
		animation["Blur_Visible"].speed =  ( 1 / Time.timeScale);
		animation.Play("Blur_Visible");
		collider2D.enabled = true;
	}
	
	void InVisible(){
		animation.Play("Blur_InVisible");
		collider2D.enabled = false;
	}

}
