/*
 * Activates a pop-up on OnClickUp or after openAuto_Delay seconds, first moving popUp_position to
 * the camera's x and y while keeping its z.
 */
using UnityEngine;

public class Open_PopUp : MonoBehaviour {

	public Transform popUp;
	public Transform popUp_position;
	public float openAuto_Delay;
	public bool help;
	Transform player;
	
	// Use this for initialization
	void Start () {
		
		if(Application.loadedLevelName.Contains("Day") || Application.loadedLevelName.Contains("Night")) {
			player = GameObject.FindWithTag("Player").transform;
		}
		
		if(openAuto_Delay > 0) {			
			Invoke("OnClickUp", openAuto_Delay);
		}
	}
	
	void OnClickUp() {
		// Help pop-ups stay closed once the player is above y 10; player is only looked up in Day
		// and Night scenes.
		if(player != false && help == true) {
			if(player.position.y > 10) {
				return;
			}
		}
		
		if(popUp_position) {
			Vector3 p = Camera.main.transform.position;
			p.z = popUp_position.position.z;
			popUp_position.position = p;
		}
		
		popUp.gameObject.SetActive(true);
		
	}
}
