/*
 * Routes fade requests to one of two child fade sprites, Fade1 and Fade2, picked by their current
 * alpha. The state is kept in static fields that other scripts can read: onFading stays true until
 * EndFading is received, and fadeStatus holds the last request.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeControl : MonoBehaviour {
	
	private Transform fade1,fade2;
	public static bool onFading = false;
	public static string fadeStatus = "In";

	void OnStartLevel () {
	}
	
	void Start () {
		fade1 = transform.FindChild("Fade1");
		fade2 = transform.FindChild("Fade2");
	}

	void Half(){
		onFading = true;
		fadeStatus = "Half";
		if(fade1.GetComponent<SpriteRenderer>().color.a < 0.95f){
			fade1.SendMessage("Half");
		}else{
			fade2.SendMessage("Half");
		}
	}

	void In(){
		onFading = true;
		fadeStatus = "In";
		if(fade2.GetComponent<SpriteRenderer>().color.a > 0.0f){
			fade2.SendMessage("In");
		}else{
			fade1.SendMessage("In");
		}
	}
	void Out(){
		onFading = true;
		fadeStatus = "Out";
		if(fade1.GetComponent<SpriteRenderer>().color.a < 1.0f){
			fade1.SendMessage("Out");
		}else{
			fade2.SendMessage("Out");
		}
	}

	void EndFading(){
		onFading = false;
	}
}
