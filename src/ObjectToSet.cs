/*
 * A spot where the player places a named tool. Like ObjectToHide, it fills the toolbar while in
 * contact. FinishPosition saves the placement and mission keys, may reveal night_object as a timed
 * charge, and disables this object. CheckStatus, invoked 0.4 s after Awake, handles day scenes: it
 * leaves day_object in its place when the saved status is "true", or destroys both when it is
 * "false". At night, CheckStatus resets the saved state if the player is below, or restores the
 * finished look if the player is above. Update fades the sprite's alpha with the player's
 * distance.
 */
using UnityEngine;

public class ObjectToSet : MonoBehaviour {

	Transform toolBar;
	public string itemName ;	
	public bool endLevel  ;
	public bool inMission ;
	public bool lockCamera;
	public bool missionDialogeAfterAlert;
	public bool destroyOnDay ;
	public Transform bar_position ;
	public Transform day_object;
	public Transform night_object;
	public AudioClip audio_onUse;
	public AudioClip audio_onDrop;
	Transform player;
	Transform tool;
	Color c;
	public float dec = 0.01f;
	bool enableLock ;
	bool openMissionDialoge;
	bool onToolbar;

	void Awake () {
		if(Application.loadedLevelName.Contains("Day")){
			if(destroyOnDay){
				Destroy(gameObject);
			}
		}
		player = GameObject.FindWithTag("Player").transform;
		// Both alternate objects start hidden with colliders off; CheckStatus or FinishPosition
		// reveals them.
		if(night_object){
		night_object.renderer.enabled = false;
			night_object.collider2D.enabled = false;
		}
		if(day_object){
			day_object.renderer.enabled = false;
			day_object.collider2D.enabled = false;
		}
		Invoke("CheckStatus" , 0.4f);
		Invoke("EnableLock", 0.45f);
		c = GetComponent<SpriteRenderer>().color;
		string levelName = Application.loadedLevelName;
		if(levelName.Contains("2")){
			dec /=0.8f;
		}else if (levelName.Contains("3")){
			dec /=0.6f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing below runs until EnableLock fires 0.45 s after Awake, just after CheckStatus at
		// 0.4 s.
		if(!enableLock){
			return;
		}
		if(lockCamera)
		if(player.position.y > transform.position.y ){
		Camera.main.transform.SendMessage("Lock_Camera",true);
		}
		float d = Vector2.Distance(player.position , transform.position);
		if(d<4){
			// Alpha rises as the player nears: d = 2 gives 2 * 0.4 + 0.4 = 1.2, and d = 1 gives 3
			// * 0.8 + 0.4 = 2.8; at d = 4 it meets the 0.4 used farther out.
			c.a = (4-d)*(0.8f/d)+0.4f;
		}else {
			c.a = 0.4f;
		}
		GetComponent<SpriteRenderer>().color = c; 
		
	}

	void FinishPosition(){
		if(tool){
			tool.SendMessage("DisableCollider" , SendMessageOptions.DontRequireReceiver);
		}
		// For Sound 
		if(audio.clip == audio_onUse ){
			audio.Stop();
		}
		// end
		SendMessage("TrigScore" , SendMessageOptions.DontRequireReceiver);
		if(inMission){
			inMission = false ; 
			Camera.main.transform.SendMessage("Lock_Camera",false);
			// With missionDialogeAfterAlert set, the mission is saved only when a later
			// OnAlert(false) arrives.
			if(missionDialogeAfterAlert ){
				openMissionDialoge = true ; 
				}else {
				SaveMission();
			}
		}
		if(night_object){
			night_object.parent = null ; 
		night_object.renderer.enabled = true;
			night_object.collider2D.enabled = true;
			GameObject.FindWithTag("Dynamite_Timer").SendMessage("OnPutDynamite");
			night_object.SendMessage("StartTimer");
		}
		// Unlike ObjectToHide, this key uses only the y position, so "Gap" at y 2.5 gives
		// "ItemGap2.5".
		PlayerPrefs.SetString("Item"+transform.name+transform.position.y , "true");
		PlayerPrefs.SetString(Application.loadedLevelName+"_Mission_"+transform.name , "true" );
		// SendMessageUpwards also calls SetStrip on this object's own components and on each
		// ancestor.
		if(transform.name.Contains("strip")){
			SendMessageUpwards("SetStrip" ,transform);
		}
		// The drop sound plays 0.01 s later, after the audio.Stop above; endLevel opens the win
		// pop-up 2.5 s after placement.
		Invoke("PlayAudio" , 0.01f);
		if(endLevel){
			Invoke("OpenWinPopUp" , 2.5f);
		}
		AfterFinishPosition();
	}
	// For Sounds ////////////
	void PlayAudio(){
		if(!audio_onDrop){
			return;
		}
		audio.clip  = audio_onDrop ; 
		audio.Play();
	}
	// end //////////////////
	void EnableLock(){
		enableLock = true ;
	}
	void OnAlert (bool b ){
		if(!b){
			if(openMissionDialoge){
				openMissionDialoge = false;
				SaveMission();
			}
		}
	}
	void SaveMission (){
		int score = PlayerPrefs.GetInt(Application.loadedLevelName+"_"+transform.name,0);
		score++ ;
		PlayerPrefs.SetInt(Application.loadedLevelName+"_"+transform.name, score);
		Transform missionTrig = GameObject.FindWithTag("MissionComplete").transform.GetChild(0);
		missionTrig.gameObject.SetActive(true);
	}
	void CheckStatus (){	
		string status = PlayerPrefs.GetString("Item"+transform.name+transform.position.y , "false" );
		if(Application.loadedLevelName.Contains("Day")){
			if(day_object){
			// day_object is detached before this object is destroyed, so it survives that Destroy.
			// In a day scene without day_object, this object is left in place.
			day_object.parent = null;
				
			if(status == "false"){
				Destroy(day_object.gameObject);
			}else {
				day_object.renderer.enabled = true;
				day_object.collider2D.enabled = true;
				}
				Destroy(gameObject);
			}
		}else if (Application.loadedLevelName.Contains("Night")){
			toolBar = GameObject.FindWithTag("Tools_Bar").transform;
			if(player.position.y  < transform.position.y ){
				PlayerPrefs.SetString("Item"+transform.name+transform.position.y , "false");	
				PlayerPrefs.SetString(Application.loadedLevelName+"_Mission_"+transform.name , "false" );
			}else if (status == "true"){
				// Restoring a saved placement forwards FinishPosition to the Alert child and
				// reapplies the finished look without saving again.
				if(transform.FindChild("Alert"))
				transform.FindChild("Alert").SendMessage("FinishPosition", SendMessageOptions.DontRequireReceiver);
				AfterFinishPosition();
			}
		}
	}
	void AfterFinishPosition (){
		if(day_object){
			day_object.renderer.enabled = true;
		}	
		collider2D.enabled = false;
		Color c = Color.white;
		c.a = 0.25f;
		GetComponent<SpriteRenderer>().color = c;  
		renderer.enabled = false;
		if(lockCamera){
			lockCamera = false;
			Camera.main.transform.SendMessage("Lock_Camera",false);
		}
		
	}   
	void OnResetPoint (){
		// Resets only the placement key, not the mission key.
		PlayerPrefs.SetString("Item"+transform.name+transform.position.y , "false");	
	}
	void OnCheckPoint (){
		
	}
	void OnTriggerEnter2D (Collider2D other) {
		float d = Vector2.Distance(player.position , transform.position);
		if(d > 5){
			return;
		}
		// The named tool within 5 units binds the toolbar and starts the use sound.
		if(other.name == itemName){
			toolBar.SendMessage("GetTarget" , transform);	
			tool = other.transform ;
			// For Sounds ///////////
			if(audio_onUse){
				audio.clip = audio_onUse ; 
				audio.Play();
			}
		// end //////////////////
		}
	}
	void OnTriggerStay2D(Collider2D other) {
		if(!onToolbar){
			return;
		}
		float d = Vector2.Distance(player.position , transform.position);
		if(d > 5){
			return;
		}
		if(other.name == itemName){
			toolBar.SendMessage("GetValue" , dec);	
		}
	} 
	void OnTriggerExit2D (Collider2D other){
		// onToolbar is cleared on any exit, but the bar empties only when the exiting collider's
		// name contains itemName.
		onToolbar = false;
		if(other.name.Contains(itemName)){
			toolBar.SendMessage("Render");
		}
	}
	void OpenWinPopUp (){
		Camera.main.transform.FindChild("win").gameObject.SetActive(true);
	}
	void OnToolbar (bool b){
		onToolbar = b;
	}
}
