/*
 * Removes itself in scenes whose name contains Day. Otherwise it loads a sprite chosen by its own
 * name, and 0.2 s later destroys itself if the player is at or above it, or else clears its saved
 * state. The first Player contact spawns a particle and sends TrigScore; one second later it saves
 * completion, plays a sound, hides itself and shows the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class Sarband : MonoBehaviour {
	
	public Transform biography_Transform;
	public string resourcePath;
	public Transform bar_position;
	public Transform popUp;
	public Transform popUp_position;
	public GameObject particle_OnStrike;
	public bool inMission;
	public AudioClip audio_OnFinish;
	string index;
	Transform toolBar;
	bool beginLoading;
	public float dec = .01f;
	bool finish;
	bool trigged;
	private bool gameOver;
	// Use this for initialization
	void Start () {
		var gameOverString = PlayerPrefs.GetString("GameOver","false");
		if(gameOverString == "true"){
			gameOver = true;
		}
		if(Application.loadedLevelName.Contains("Day")){
			Destroy(gameObject);
		}else{
			// For an object named Item3, index is "3" and the sprite loaded is resourcePath
			// followed by 3.
			index = transform.name[transform.name.Length - 1].ToString();
			biography_Transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(resourcePath + index);
			biography_Transform.GetComponent<Image>().SetNativeSize();
			toolBar = GameObject.FindWithTag("Tools_Bar").transform;
			Invoke("CheckPlayerPosition",.2f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonUp(0)){
			beginLoading = false;
		}
	}
	void OnClickDown(){
	}
	void OnClickUp(){
		if(finish){
			// popUp_position is optional and moves to the camera's x and y, keeping its own z.
			if(popUp_position){
				var cameraPosition = Camera.main.transform.position;
				cameraPosition.z = popUp_position.position.z;
				popUp_position.position = cameraPosition;
			}
			popUp.localScale = transform.localScale;
			popUp.gameObject.SetActive(true);
			if(inMission){
				PlayerPrefs.SetString(Application.loadedLevelName + "_Mission_" + transform.name,"true");
			}
			print("moy");
		}
	}
	void OnClick(){
	}
	void FinishPosition(){
		PlayerPrefs.SetString("Sarband"+index,"true");
		finish = true;
		beginLoading = false;
		if(audio_OnFinish){
			audio.clip = audio_OnFinish;
			audio.Play();
		}
		// finish is set first, so OnClickUp's check passes.
		OnClickUp();
		renderer.enabled = false;
	}
	void OnResetPoint(){
		// gameOver is read once in Start; while it is set, saved progress is not cleared.
		if(gameOver){return;}
		PlayerPrefs.SetString(Application.loadedLevelName + "_Mission_" + transform.name,"false");
		PlayerPrefs.SetString("Sarband" + index , "false");
	}
	void CheckPlayerPosition(){
		var playerTransform = GameObject.FindWithTag("Player").transform;
		if(playerTransform.position.y < transform.position.y){
			OnResetPoint();
		}else{
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter2D(Collider2D col){
		// trigged makes only the first Player contact count.
		if(trigged){return;}
		if(col.tag == "Player"){
			trigged = true;
			Instantiate(particle_OnStrike,transform.position,transform.rotation);
			SendMessage("TrigScore",SendMessageOptions.DontRequireReceiver);
			Invoke("FinishPosition",1);
		}
	}
}
