/*
 * Counts down once a second on a text label with a ticking sound, then explodes. It alerts the
 * camera's onAlert child with its height, spawns the particle, plays the blast, hides itself, and
 * is destroyed two seconds later.
 */
using UnityEngine;

public class Dynamite : MonoBehaviour {
	public int timer=4;
	public GameObject particle;
	Transform player;
	public Transform[] targetToBreak;
	public AudioClip audio_onDestroy;
	public AudioClip audio_timer;
	public Transform text_timer;

	void Awake () {

	}
	void Start () {
		player=GameObject.FindWithTag("Player").transform;
	}
	void StartTimer () {
		timer--;
		if (!audio.isPlaying) {
			audio.clip=audio_timer;
			audio.Play ();
		}
		text_timer.GetComponent<UnityEngine.UI.Text>().text=timer.ToString ();
		// With a timer of 4, the label reads 3, 2, 1, 0. The fifth call, four seconds after the
		// first, drops the timer to -1 and takes the explosion branch.
		if (timer > -1) {
			Invoke ("StartTimer" , 1);
		}
		
		else {
			Camera.main.transform.FindChild("onAlert").SendMessage("EnableAlert" , transform.position.y);
			if (particle) {
				Instantiate (particle , transform.position , transform.rotation );
			}
			audio.clip=audio_onDestroy;
			audio.Play ();
			renderer.enabled=false;
			// Clears the -1 that the same call wrote just above.
			text_timer.GetComponent<UnityEngine.UI.Text>().text=string.Empty;
			Destroy (gameObject , 2);
			BroadcastMessage("ReadyToDestruction", SendMessageOptions.DontRequireReceiver);
		}
	}

	void StartNextTimer () {
		print ("ya Ond Enke");

	}
}
