/*
 * Gives a scenery object separate Day and Night sprites and a one-time broken state. Breaking in a
 * Night scene is saved in PlayerPrefs under the object's name and position, so the next Day scene
 * shows it broken or removes it; a Night start with the player below y 0 clears that record.
 */
using UnityEngine;

public class OnDay_OnBroken : MonoBehaviour {
	
	public bool destroyOnBroken;
	public bool alphaOnBroken;
	public bool destroyColliderOnBroken;
	public bool destroyOnDay;
	public Sprite onDay;
	public Sprite onNight;
	
	public Sprite onBroken_Day;
	public Sprite onBroken_Night;
	
	public GameObject particle_onBroken;
	public AudioClip audio_OnBroken;
	Transform player;
	
	string levelName;
	
	string status = "default";
	
	void Awake() {
		if(Application.loadedLevelName.Contains("Day") == true && destroyOnDay == true) {
			Destroy(gameObject);
		}
		player = GameObject.FindWithTag("Player").transform;
		
		levelName = Application.loadedLevelName;
	}
	
	// Use this for initialization
	void Start () {	
		
		// The key joins name, x, "+" and y, so it matches only while the object keeps the same
		// position between scenes.
		string savedStatus = PlayerPrefs.GetString("LevelDesign" + name + transform.position.x + "+" + transform.position.y, "default");	

		if(Application.loadedLevelName.Contains("Day") == true) {
			if(destroyOnBroken == true && savedStatus == "broken") {
				Destroy(gameObject);
			}
			else if(onBroken_Day && savedStatus == "broken") {
				GetComponent <SpriteRenderer>().sprite = onBroken_Day;
				if(destroyColliderOnBroken == true) {
					Destroy(collider2D);
				}
			}
			else if(onDay != null){
				GetComponent <SpriteRenderer>().sprite = onDay;
			}
		}
		else if(Application.loadedLevelName.Contains("Night") == true) {
			if(onNight != null)
				GetComponent <SpriteRenderer>().sprite = onNight;
			
			if(player.position.y < 0) {
				PlayerPrefs.SetString("LevelDesign" + name + transform.position.x + "+" + transform.position.y, "default");	
			}
		}
		
	}
	
	void OnBroken() {
		// The status field makes repeated OnBroken messages do nothing after the first.
		if(status == "broken") {
			return;
		}
		
		status = "broken";
		
		if(particle_onBroken) {
			GameObject obj = Instantiate(particle_onBroken, transform.position, transform.rotation) as GameObject;
			// The particle becomes a sibling rather than a child, so destroying this object does
			// not take the particle with it.
			obj.transform.SetParent(transform.parent);
		}
		
		if(Application.loadedLevelName.Contains("Day") == true && onBroken_Day != null) {
			GetComponent <SpriteRenderer>().sprite = onBroken_Day;
		}
		else if(Application.loadedLevelName.Contains("Night") == true && onBroken_Night != null) {
			GetComponent <SpriteRenderer>().sprite = onBroken_Night;
			// Only breaks in Night scenes are persisted.
			PlayerPrefs.SetString("LevelDesign" + name + transform.position.x + "+" + transform.position.y, "broken");	
		}
		
		if(audio_OnBroken) {
			audio.clip = audio_OnBroken;
			audio.Play();
		}
		
		if(collider2D) {
			Destroy(collider2D);
		}
	
		if(animation) {
			Destroy(animation);
		}
		
		if(alphaOnBroken == true) {
			Color c = Color.white;
			c.a = 0.5f;
			GetComponent <SpriteRenderer>().color = c;
		}
		
		if(destroyOnBroken == true) {
			Destroy(gameObject, 0.5f);
		}
	}
	
}
