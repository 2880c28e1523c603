/*
 * A scene object the player works on with a named tool, with its broken state saved in PlayerPrefs
 * across day and night scenes. In a night scene, while the tool's trigger overlaps it within 5
 * units of the player, it feeds dec into the toolbar on each physics step. The toolbar calls
 * FinishPosition once full, which saves the state and runs OnBroken and then AfterOnBroken.
 * CheckStatus, invoked just after Awake, reads the saved state back to choose the day or night
 * look. Leaving the trigger before finishing can turn the object into an enemy and raise the
 * camera alert.
 */
using UnityEngine;

public class ObjectToHide : MonoBehaviour {

	Color c;
	public Sprite onDay ; 
	public Sprite onNight; 
	public Sprite day_onBroken;
	public Sprite night_onBroken;
	public bool turnOnAlert; 
	public bool destroyOnDay; 
	public bool alphaOnBroken;
	public bool destroyGameObject;
	public bool destroyOnStrike;
	public bool destroyCollider;
	public bool inMission;
	public bool lockCamera ;
	public GameObject particle_OnStrike;
	public AudioClip audio_OnDeleting;
	public AudioClip audio_onStrike;
	public Transform bar_position;
	public string itemName ;
	public float dec = 0.01f;
	Transform player;
	Transform toolBar;
	Transform tool;
	bool enableLock ;
	bool onFinish;
	bool onToolbar;
	bool gameOver ;
	void Awake () {

	// For gameover
		
		string gameOverString = PlayerPrefs.GetString("GameOver","false");
		// The GameOver flag only matters in CheckStatus, where it stops the night reset of the
		// saved keys.
		if(gameOverString == "true"){
			gameOver = true ;
		}
	// end gameover 


		if(Application.loadedLevelName.Contains("Day")&&destroyOnDay)
			Destroy(gameObject);
		
		player = GameObject.FindWithTag("Player").transform;
		Invoke("CheckStatus" , 0.02f);
		Invoke("EnableLock", 0.03f);
		c = GetComponent<SpriteRenderer>().color;
		string levelName = Application.loadedLevelName;
		// For example, dec 0.01 becomes 0.0125 in a level whose name contains "2" and about 0.0167
		// in one containing "3", so the bar fills faster. A name containing both takes the "2"
		// branch.
		if(levelName.Contains("2")){
			dec /=0.8f;
		}else if (levelName.Contains("3")){
			dec /=0.6f;
		}
	}
	void Start(){
		// GetComponentsInChildren includes this object itself; the check keeps its own collider
		// and removes those of all descendants, so only this collider reports tool contacts.
		Transform[] cs = GetComponentsInChildren<Transform>();
		for(int i =0 ; i < cs.Length ; i++){
			if(cs[i] != transform){
				if(cs[i].collider2D){
					Destroy(cs[i].collider2D);
				}
			}
		}
	}
	// Update is called once per frame
	void Update () {
		// While lockCamera is set, the lock message is resent every frame in which the player is
		// above this object.
		if(lockCamera)
		if(player.position.y > transform.position.y ){
			Camera.main.transform.SendMessage("Lock_Camera",true);
		}
	}
	void FinishPosition(){
		if(tool){
			tool.SendMessage("DisableCollider");
		}
		if(inMission){
			inMission = false ; 
			Camera.main.transform.SendMessage("Lock_Camera",false);
			// Counts the completions per level and object name, then activates the first child of
			// the MissionComplete-tagged object.
			int score = PlayerPrefs.GetInt(Application.loadedLevelName+"_"+transform.name,0);
			score++ ;
			PlayerPrefs.SetInt(Application.loadedLevelName+"_"+transform.name, score);
			PlayerPrefs.SetString(Application.loadedLevelName+"_Mission_"+transform.name , "true" );
			Transform missionTrig = GameObject.FindWithTag("MissionComplete").transform.GetChild(0);
			missionTrig.gameObject.SetActive(true);
		}   
		onFinish = true;
		// The key joins the name with the x and y position, so an object "Box" at (3, 4.5) uses
		// "ItemToHideBox3+4.5". Moving the object in the scene changes its key, and same-named
		// objects at one spot share a key.
		PlayerPrefs.SetString("ItemToHide"+transform.name+transform.position.x+"+"+transform.position.y , "true");
		Invoke("OnBroken" , 0.01f);
	}
	void OnBroken (){
		SendMessage("TrigScore",SendMessageOptions.DontRequireReceiver);
		// The deleting sound starts only when nothing is playing, so a strike sound already
		// playing is not cut off.
		if(!audio.isPlaying){
			audio.clip = audio_OnDeleting ;
			audio.Play();
		}
		AfterOnBroken();
	}

	void Particle_OnStrike(){

		if(particle_OnStrike){
			Instantiate(particle_OnStrike, transform.position,transform.rotation);
		}
		if(audio_onStrike){
			audio.clip =audio_onStrike; 
			audio.Play();
		}
		if(destroyOnStrike){
			renderer.enabled = false ;
			Destroy(gameObject, 1);
		}
	}
	void EnableLock(){
		enableLock = true ;
	}
	void CheckStatus (){
		// The sprite is cleared first and stays empty unless a branch below sets one, for example
		// in a level named with neither "Day" nor "Night".
		GetComponent<SpriteRenderer>().sprite = null ;
		string status = PlayerPrefs.GetString("ItemToHide"+transform.name+transform.position.x+"+"+transform.position.y , "false" );
		if(Application.loadedLevelName.Contains("Day")){
			
			if(status == "true"){
				if(collider2D&&destroyCollider){
					collider2D.enabled = false;
				}
				if(day_onBroken){
					GetComponent<SpriteRenderer>().sprite = day_onBroken;
				}else if(destroyGameObject){
					Destroy(gameObject);
					}else if(alphaOnBroken){
						Color c = Color.white;
						c.a = 0.25f;
						GetComponent<SpriteRenderer>().color = c;
					}
				
			}else {
				// An unbroken day object switches its itemName to "item", replacing the inspector
				// value.
				itemName = "item" ;
				if(onDay) {
				GetComponent<SpriteRenderer>().sprite = onDay;
				}
			}
		}else if (Application.loadedLevelName.Contains("Night")){
			if(onNight){
			GetComponent<SpriteRenderer>().sprite = onNight;
			}
			// With the player below this object at night, the saved broken and mission states go
			// back to "false" unless the game is over. With the player above, a saved "true"
			// restores the broken look.
			if(player.position.y  < transform.position.y ){
				if(!gameOver){
				PlayerPrefs.SetString(Application.loadedLevelName+"_Mission_"+transform.name , "false" );
				PlayerPrefs.SetString("ItemToHide"+transform.name+transform.position.x+"+"+transform.position.y , "false");
				}
				
			}else if (status == "true"){
				AfterOnBroken();
				 
				}
			// toolBar is only found in night scenes; in a day scene a tool hit finds no toolbar to
			// tell.
			toolBar = GameObject.FindWithTag("Tools_Bar").transform;
			}
	}
	/// <summary>
	/// Runs both after a fresh finish and when a saved broken state is restored at night.
	/// </summary>
	void AfterOnBroken(){
		if(lockCamera){
			lockCamera = false;
			Camera.main.transform.SendMessage("Lock_Camera",false);
		}
		if(collider2D){
			collider2D.enabled = false;
		}
		if(alphaOnBroken){
			Color c = Color.white;
			c.a = 0.25f;
			GetComponent<SpriteRenderer>().color = c;  
		}
		if(night_onBroken){
			GetComponent<SpriteRenderer>().sprite = night_onBroken;
		}else if(destroyGameObject){	
			renderer.enabled = false;
			collider2D.enabled = false;
		
			// Iterating a Transform visits only its direct children.
			foreach(Transform t in transform){
				if(t.collider2D){
					t.collider2D.enabled = false ;
				}
				if(t.renderer){
					t.renderer.enabled = false;
				}
			}
				// The object is hidden at once and removed 3 s later.
				Destroy(gameObject, 3);
			}
}	
	void OnTriggerEnter2D (Collider2D other) {
		// Contacts more than 5 units from the player are ignored.
		float d = Vector2.Distance(player.position , transform.position);
		if(d > 5){
			return;
		}
		// GetTarget makes the toolbar send OnToolbar(true) back, which lets OnTriggerStay2D start
		// filling.
		if(other.name == itemName && toolBar){
			toolBar.SendMessage("GetTarget" , transform);	
			tool = other.transform ;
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
			// Each physics step in contact adds dec, so at 0.01 it takes about 100 steps for the
			// bar to pass 1.
			toolBar.SendMessage("GetValue" , dec);	
			}
		} 
	void OnTriggerExit2D (Collider2D other){
		if(tool){
			tool.SendMessage("DisableCollider" , SendMessageOptions.DontRequireReceiver);
		}
		// This match uses Contains, unlike the exact name checks on entry and stay.
		if(other.name.Contains(itemName)&&onToolbar){
			toolBar.SendMessage("Render");
			// Leaving before the bar fills, with turnOnAlert set, tags the object "enemy", hides
			// its bar_position renderer and starts the camera's onAlert child; RequireReceiver
			// makes Unity log an error if nothing handles EnableAlert.
			if(!onFinish&&turnOnAlert){
				transform.tag = "enemy";
				transform.FindChild("bar_position").renderer.enabled = false;
				Camera.main.transform.FindChild("onAlert").SendMessage("EnableAlert" , 0f, SendMessageOptions.RequireReceiver);
			}
		}
		// Cleared for any exiting collider, not only the tool.
		onToolbar = false;
	}
	void OnToolbar (bool b){
		onToolbar = b;
	}
}
