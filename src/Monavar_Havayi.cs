/*
 * In scenes without "Day" in the name, fires once when the player comes within minDist. It plays
 * an optional clip, activates the first child, enables this collider after 4 seconds and destroys
 * itself after 12. If the player then enters the trigger while not under water, an alert is sent
 * once through the camera's onAlert child.
 */
using UnityEngine;

public class Monavar_Havayi : MonoBehaviour {
	
	float dist;
	
	public float minDist = 5;
	
	Transform player;

	public AudioClip audio_onMonavar;

	bool ejraShod;
	bool findPlayer;
	// Use this for initialization
	void Start () {

		if(Application.loadedLevelName.Contains("Day")){
			// Destroy takes effect later in the frame, so the player lookup below still runs.
			Destroy(gameObject);
		}
		
		player = GameObject.FindWithTag("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {

		if(ejraShod){
			return;
		}
		
		dist = Vector2.Distance(transform.position, player.position);
		
		// The IsInvoking check stops a second trigger while the collider is still waiting to be
		// enabled.
		if(dist < minDist && !IsInvoking("EnableCollider")){

			if(audio_onMonavar){
				audio.clip = audio_onMonavar;
				audio.Play();

			}

			ejraShod = true;
			transform.GetChild(0).gameObject.SetActive(true);

			Invoke("EnableCollider",4);

			Destroy(gameObject,12);

		}
		
	}
	
	void OnTriggerEnter2D(Collider2D other){

		if(findPlayer){
			return;
		}

		if(other.tag == "Player"){
			
			bool underWater = other.GetComponent<Player_Diver_Moving>().underWater;

			if(!underWater){
				// enable alert
				Camera.main.transform.FindChild("onAlert").SendMessage("EnableAlert",0f, SendMessageOptions.RequireReceiver);
				
				collider2D.enabled = false;

				findPlayer = true;
			}
		}
		
	}
		
	void EnableCollider(){
		collider2D.enabled = true;
	}
}
