/*
 * Swaps the control layout on an alert message: true shows the shoot and bomb controls and moves
 * ui under shoot, while false (also applied at Start) restores underWater.
 */
using UnityEngine;

public class Game_Diver_JoyStick_Switch : MonoBehaviour {
public Transform underWater ;
public Transform shoot;
public Transform bomb;
public Transform ui;
	// Use this for initialization
	void Start () {
		OnAlert(false);
	}
	
	void OnAlert(bool b){
		if(b){
			ui.SetParent(shoot);
			underWater.gameObject.SetActive(false);
			shoot.gameObject.SetActive(true);
			bomb.gameObject.SetActive(true);
		}else {
			ui.SetParent(underWater);
			underWater.gameObject.SetActive(true);
			shoot.gameObject.SetActive(false);
			bomb.gameObject.SetActive(false);
		}
	}
}
