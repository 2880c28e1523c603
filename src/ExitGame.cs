/*
 * Exits in two steps. The click closes the parent pop-up without fading. When OnEndPopUp arrives,
 * it blurs the camera, plays the rahbari animation detached from its parent, and quits fifteen
 * seconds later.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour {
	public Transform rahbari;
	bool onclicked;
	void Start () {
	
	}
	void OnClickUp () {
		transform.parent.GetComponent<PopUp>().fadeOff=false;
		SendMessageUpwards ("ClosePopUp");
		onclicked=true;
	}
	void OnEndPopUp () {
		// onclicked keeps other pop-up closings from starting the exit.
		if (!onclicked) {
			return;
		}
		onclicked=false;
		Camera.main.SendMessage ("OnExitGame");
		Camera.main.transform.FindChild("Blur").SendMessage ("Visible");
		rahbari.GetComponent<Collider2D>().enabled=true;
		rahbari.animation.Play ();
		rahbari.SetParent (null);
		Invoke ("QuitGame" , 15);
	}
	void QuitGame (){
		print ("Quit");
		Application.Quit ();
	}
}
