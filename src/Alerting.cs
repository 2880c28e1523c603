/*
 * Shows an alert sprite and animation, plays a clip half a second later, and sends OnAlert true or
 * false to every GameObject when the alert starts or ends. The onAlert flag makes repeated enable
 * or disable calls do nothing.
 */
using UnityEngine;

public class Alerting : MonoBehaviour
{
	public AudioClip audio_onAlerting;
	
	private bool onAlert;
	private float alertPos;
	private Transform player;
	
	// Use this for initialization
	void Start ()
	{		
		player = GameObject.FindWithTag("Player").transform;
	}
	
	void EnableAlert (float y)
	{
		if(onAlert)
			return;
				
		// A y of 0 sets alertPos to 0, so the hold check in DisableAlert never applies.
		if(y==0)
			alertPos = 0;
		else
			alertPos = y - 4f;
		
		onAlert = true;
		renderer.enabled = true;
		animation.Play();
		
		if(audio_onAlerting)
			Invoke ("PlayAudio", 0.5f);

		
		foreach ( GameObject go in GameObject.FindObjectsOfType(typeof(GameObject)) )
			go.SendMessage("OnAlert", true, SendMessageOptions.DontRequireReceiver);
	}
		
	void DisableAlert ()
	{
		if(!onAlert)
			return;
		
		// The alert holds while the player is below alertPos, only when alertPos exceeds 1; e.g. y
		// 10 holds below 6.
		if(player.position.y < alertPos && alertPos > 1)
			return;
		
		onAlert = false;
		renderer.enabled = false;
		// Cancelling here stops a disable within 0.5s of enabling from starting the clip after the
		// alert ends.
		CancelInvoke("PlayAudio");
		
		animation.Stop();
		animation.Rewind();
		audio.Stop();

		
		foreach ( GameObject go in GameObject.FindObjectsOfType(typeof(GameObject)) )
			go.SendMessage("OnAlert", false, SendMessageOptions.DontRequireReceiver);
	}

	void PlayAudio ()
	{
		audio.clip = audio_onAlerting;
		audio.Play();
	}
}
