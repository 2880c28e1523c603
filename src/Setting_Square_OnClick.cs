/*
 * A toggle knob that slides between the on and off markers and stores the choice in PlayerPrefs
 * under its parent's name, with "on" as the default. Start snaps it to the saved side. OnClickUp
 * or Default picks a target, and Update moves it there by speed units per frame until it arrives.
 */
using UnityEngine;

public class Setting_Square_OnClick : MonoBehaviour {
	
	public Transform on;
	public Transform off;
	public float speed = 1.0f;
	
	Transform target;
	bool move;
	
	// Use this for initialization
	void Start () {
		
		string s = PlayerPrefs.GetString(transform.parent.name,"on");
		
		if(s == "on"){
			transform.position = on.position;
		}else if(s == "off"){
			transform.position = off.position;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!move){
			return;
		}
		
		transform.position = Vector3.MoveTowards(transform.position, target.position, speed);
		
		if(transform.position == target.position){
			move = false;
		}
	}
	
	void OnClickUp(){
		
		// Exact position matches only succeed once the knob has reached a marker, so a click
		// mid-slide keeps the previous target.
		if(transform.position == on.position){
			target = off;
			PlayerPrefs.SetString(transform.parent.name,"off");
			
		}else if(transform.position == off.position){
			target = on;			

			PlayerPrefs.SetString(transform.parent.name,"on");
		}
		
		move = true;
	}
	
	void Default(){

		target = on;			
		PlayerPrefs.SetString(transform.parent.name,"on");
		
		move = true;
	}
}
