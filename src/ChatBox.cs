/*
 * Slides the chat box down with an optional sound each time it is enabled, and slides it up on a
 * click or after three seconds. Its collider is on only between those two moments.
 */
using UnityEngine;

public class ChatBox : MonoBehaviour {

	public AudioClip audio_onEnable;
	
	void OnEnable () {
		if (audio) {
			audio.clip=audio_onEnable;
			audio.Play();
		}
		animation.Play ("ChatBox_Down");
		Invoke ("OnClickUp", 3);
		GetComponent<Collider2D>().enabled = true;
	}

	void OnClickUp () {
		GetComponent<Collider2D>().enabled = false;
		// Cancels the pending timeout when a click closes the box first.
		CancelInvoke ("OnClickUp");
		animation.Play ("ChatBox_Up");
	}
}
