/*
 * Plays its animation when enabled; at the end it sends the player EndMissionComplete and
 * deactivates itself.
 */
using UnityEngine;

public class MissionComplete : MonoBehaviour {

	void OnEnable(){
		animation.Play();
	}

	void EndAnimation(){


		GameObject.FindWithTag("Player").SendMessage("EndMissionComplete"
		                                             ,SendMessageOptions.DontRequireReceiver);

		gameObject.SetActive(false);
	}

}
