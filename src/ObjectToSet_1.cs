/*
 * Manages an item slot the player fills with a matching tool. While the player stays near,
 * OnTriggerStay2D feeds the tool bar the amount dec each physics step, and FinishPosition marks
 * the slot done, saves it in PlayerPrefs and reveals its day or night counterpart. Delayed
 * CheckStatus and EnableLock calls restore the saved state on load, with Day scenes swapping the
 * slot for its day object. Its sprite fades in as the player approaches.
 */
using UnityEngine;

public class ObjectToSet_1 : MonoBehaviour {
	
	Transform toolBar;
	
	public string itemName;
	
	public bool inMission = false;
	
	public bool lockCamera;
	
	public bool missionDialogeAfterAlert;

	public Transform bar_position;
	
	public Transform day_object;
	
	public Transform night_object;
	
	public AudioClip audio_onUse;
	
	public AudioClip audio_onDrop;
	
	public float dec = 0.01f;
	Transform player;
	
	Color c; 
	
	bool enableLock;
	
	bool openMissionDialoge = false;
	
	// Use this for initialization
	void Awake () {
		player = GameObject.FindWithTag("Player").transform;
		
		if(night_object) {
			night_object.renderer.enabled = false;
			night_object.collider2D.enabled = false;
		}		

		if(day_object) {
			day_object.renderer.enabled = false;
			day_object.collider2D.enabled = false;
		}	
		
		// CheckStatus at 0.02 s must run before EnableLock at 0.03 s so that a slot already filled
		// can cancel EnableLock, which would otherwise destroy it.
		Invoke("CheckStatus", 0.02f);	
		
		Invoke("EnableLock", 0.03f);
		
		c = GetComponent <SpriteRenderer>().color;
		
		string levelName = Application.loadedLevelName;
		
		// Level names with "2" scale dec by 0.8 (0.01 becomes 0.008) and "3" by 0.6; "2" is tested
		// first.
		if(levelName.Contains("2")) {
			dec *= 0.8f;
		}
		else if(levelName.Contains("3")) {
			dec *= 0.6f;
		}
	}
	
	void Update () {
		if(enableLock == false)	
			return;
		
		// Asks the camera to lock each frame while the player is above an unfinished mission or
		// lock slot; FinishPosition releases it.
		if(lockCamera == true || inMission == true) {
			if(player.position.y > transform.position.y) {
				Camera.main.transform.SendMessage("Lock_Camera", true);
			}
		}
		
		float distance = Vector2.Distance(player.position, transform.position);
		
		// Within 4 units, alpha is 0.4 + 0.8*(4-distance)/distance; at 2 that is 1.2 and at 1 it is
		// 2.8, so it saturates close in; farther away it stays at 0.4.
		if(distance < 4) {
			c.a = (4 - distance) * (0.8f / distance) + 0.4f;
		}
		else {
			c.a = 0.4f;
		}
		
		
		GetComponent <SpriteRenderer>().color = c;
	}
	

	
	void OnTriggerEnter2D(Collider2D other) {		
		float distance = Vector2.Distance(player.position, transform.position);		
		// Trigger handlers ignore everything while the player is more than 5 units away.
		if(distance > 5) {
			return;
		}		
		
		// toolBar is found only by CheckStatus in Night scenes, so these messages rely on that
		// having run.
		if(other.name == itemName) {
			toolBar.SendMessage("GetTarget", transform);
			
			toolBar.SendMessage("ResetValue");	
			
			if(audio_onUse) {
				audio.clip = audio_onUse;
				audio.Play();
			}
		}
	}
	
	void OnTriggerExit2D(Collider2D other) {
		float distance = Vector2.Distance(player.position, transform.position);		
		if(distance > 5) {
			return;
		}
		
		if(other.name.Contains(itemName)) {
			toolBar.SendMessage("Render",false); 
		}
		
		if(audio.clip == audio_onUse) {
			audio.Stop();
		}
	}
	
	void OnTriggerStay2D (Collider2D other) {		
		float distance = Vector2.Distance(player.position, transform.position);		
		if(distance > 5) {
			return;
		}
		
		if(other.name == itemName) {			
			toolBar.SendMessage("GetValue", dec);	
		}
	}
	
	void FinishPosition() {
		
		SendMessage ("TrigScore", SendMessageOptions.DontRequireReceiver);
		
		if(inMission) {
			inMission = false;
			Camera.main.transform.SendMessage("Lock_Camera", false);
						
			// With missionDialogeAfterAlert set, saving waits until OnAlert(false) arrives.
			if(missionDialogeAfterAlert == true) {
				openMissionDialoge = true;
			}
			else {
				SaveMission();
			}
			
		}
		
		if(lockCamera) {			
			lockCamera = false;			
			Camera.main.transform.SendMessage("Lock_Camera", false);
		}
		
		if(night_object != null) {
			night_object.SetParent(null);
			night_object.renderer.enabled = true;
			night_object.collider2D.enabled = true;
			GameObject.FindWithTag("Dynamite_Timer").SendMessage("OnPutDynamite");
			night_object.SendMessage("StartTimer");
		}
		
		// The key combines the object name and its y position, so same-named slots at different
		// heights are saved apart.
		PlayerPrefs.SetString("Item" + transform.name + transform.position.y, "true");
		
		if(transform.name.Contains("strip")) {
			SendMessageUpwards("SetStrip", transform);
		}
		
		Invoke("PlayAudio", 0.01f);
		
		AfterFinishPosition();
	}
	
	void PlayAudio() {		
		if(audio_onDrop == false) {
			return;
		}
		
		audio.clip = audio_onDrop;
		audio.Play();
	}
	
	/// <summary>
	/// Destroys the slot if the player is already above it when locking starts.
	/// </summary>
	void EnableLock() {
		enableLock = true;
		if(player.position.y > transform.position.y) {			
			Destroy(gameObject);
		}
		

	}
	
	void OnAlert(bool b) {		
		if(b == false && openMissionDialoge == true) {
			openMissionDialoge = false;
			SaveMission();
		}
	}
	
	void SaveMission() {
		int score = PlayerPrefs.GetInt(Application.loadedLevelName + "_" + transform.name , 0);
		
		score++;
		
		PlayerPrefs.SetInt(Application.loadedLevelName + "_" + transform.name , score);
		
		Transform missionTrig = GameObject.FindWithTag("MissionComplete").transform.GetChild(0);
		missionTrig.gameObject.SetActive(true);	
	}
	
	void CheckStatus() {
		// during drop items remove item because it was set
		string itemStatus = PlayerPrefs.GetString("Item" + transform.name + transform.position.y, "false");
		
		// In Day scenes the day object is detached first so it survives this slot's destruction,
		// and it is kept only if the slot was filled.
		if(Application.loadedLevelName.Contains("Day") == true) {
			if(day_object != null) {
				day_object.SetParent(null);
				
				if(itemStatus == "false") {
					Destroy(day_object.gameObject);
				}
				else {
					day_object.renderer.enabled = true;
					day_object.collider2D.enabled = true;
				}
				
				
				Destroy(gameObject);
			}
		}
		else if(Application.loadedLevelName.Contains("Night") == true) {
			toolBar = GameObject.FindWithTag("Tools_Bar").transform;
			
			// In Night scenes a slot above the player is reset to unfilled, while one below with a
			// saved fill is shown as finished.
			if(player.position.y < transform.position.y) {
				PlayerPrefs.SetString("Item" + transform.name + transform.position.y, "false");
			}
			else if(itemStatus == "true") {
				CancelInvoke("EnableLock");
				AfterFinishPosition();
			}
		}
	}
	
	void AfterFinishPosition(){
		if(day_object)
			day_object.renderer.enabled = true;
		
		collider2D.enabled = false;
		
		
		Color c = Color.white;
		c.a = 0.25f;
		
		GetComponent<SpriteRenderer>().color = c;
		renderer.enabled = false;
	}
	
	void OnToolbar(bool b) {}
}
