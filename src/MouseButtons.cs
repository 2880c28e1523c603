/*
 * Handles UI clicks relayed by OnClickDown and OnClickUp messages that carry the raycast hit. A
 * press remembers the hit object and, for buttons, shrinks it to 95% until the mouse is released;
 * the release runs an action only when it lands on that same object. Button actions mostly ask the
 * root Transition object to load a scene, or send pause, resume and language messages to every
 * GameObject.
 */
using UnityEngine;

public class MouseButtons : MonoBehaviour {

	public AudioClip audio_button;
	
	Transform transition;
	
	Transform btn;
	
	Transform noBtn;
	
	Vector3 scale;
	
	bool onClickWin =false;
	
	// Use this for initialization
	void Start () {
		transition = transform.Find("/Transition");		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetMouseButtonUp(0) && btn) {
			btn.localScale = scale;
		}
	}
	
	/// <summary>
	/// Both fields are reset on each press, so a release only acts on the object pressed most
	/// recently.
	/// </summary>
	void OnClickDown(RaycastHit2D hit) {
		
		btn = null;
		noBtn = null;
		
		noBtn = hit.transform;
				
		// Anything hit counts as noBtn; only names containing "Button" or tags containing
		// "levelMenu" also become btn.
		if(hit.transform.name.Contains("Button") || hit.transform.tag.Contains("levelMenu")) {
			btn = hit.transform;
			
			scale = btn.localScale;
			btn.localScale = scale*0.95f;
			if(btn.animation)
				btn.animation.Stop();
			
			// Plays this object's AudioSource when audio_button is assigned.
			if(audio_button)
				audio.Play();
		}
	}
	
	void OnClickUp(RaycastHit2D hit) {		
		if(!hit)
			return;
		
		// A button is also noBtn, so this first branch takes it and NoButtonAction never runs for
		// it.
		if(hit.transform == btn) {
			ButtonAction(btn.name, btn.tag);
		}
		else if(hit.transform == noBtn) {
			NoButtonAction(noBtn);
		}
			
	}
	
	void ButtonAction(string btnName, string btnTag) {
		
		// Substring tests run in order and only the first match acts, so a name matching two keys
		// gets the earlier action.
		if(btnName.Contains("pause")) {
			Camera.main.transform.FindChild("pause").FindChild("pause").gameObject.SetActive(true);
			// Every GameObject in the scene gets OnPause once.
			GameObject[] obj = FindObjectsOfType(typeof(GameObject)) as GameObject[];
			foreach(GameObject o in obj) {
				o.SendMessage("OnPause", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		else if(btnName.Contains("resume")) {
			transform.FindChild("pause").BroadcastMessage("ClosePopUp");
			GameObject[] obj = FindObjectsOfType(typeof(GameObject)) as GameObject[];
			foreach(GameObject o in obj) {
				o.SendMessage("OnResume", SendMessageOptions.DontRequireReceiver);
			}			
		}	
		
		else if(btnName.Contains("replay")) {
			transition.SendMessage("NextLevelToLoad", Application.loadedLevelName);
		}

		else if(btnName.Contains("upgrade") && Application.loadedLevelName.Contains("Diver") == false) {
			if(Application.loadedLevelName.Contains("Day")) {
				transition.SendMessage("NextLevelToLoad", "Upgrade_Night");
			}
			else {
				transition.SendMessage("NextLevelToLoad", "Upgrade_Day");
			}
		}	
		
		else if(btnName.Contains("levelMenu")) {
			transition.SendMessage("NextLevelToLoad", "LevelMenu");
		}
        
		else if(btnName.Contains("mainMenu")) {
			transition.SendMessage("NextLevelToLoad", "MainMenu");
		}
		
		else if(btnName.Contains("closePopUp")) {
			btn.parent.SendMessage("ClosePopUp");
		}
		
		else if(btnName.Contains("resume")) {
			btn.SendMessageUpwards("ClosePopUp");
		}
		
		else if(btnName.Contains("back")) {
			Camera.main.SendMessage("BackButton1");
		}
		
		else if(btnName.Contains("day")) {
			transition.SendMessage("NextLevelToLoad", "Day");
		}
		
		else if(btnName.Contains("night")) {
			if(transition) {
				transition.SendMessage("NextLevelToLoad", "Night");
			}
			else{
				Application.LoadLevel("Night");
			}
		}	
		
		else if(btnName.Contains("exit")) {
			Camera.main.gameObject.transform.FindChild("exit").gameObject.SetActive(true);
		}
		
		else if(btnName.Contains("nextLevel")) {
			if(Application.loadedLevelName.Contains("Day")) {
				transition.SendMessage("NextLevelToLoad", "Night");
			}
			else if(Application.loadedLevelName.Contains("Night")) {
				transition.SendMessage("NextLevelToLoad", "Day");
			}				
		}
		
		else if(btn.name.Contains("enableChild")) {
			btn.GetChild(0).gameObject.SetActive(true);
		}
		
		
		// This tag chain runs after the name chain whatever its outcome, so one button can trigger
		// both.
		if(btnTag.Contains("levelMenu")) {
			transition.SendMessage("NextLevelToLoad", btnName);
		}
		
		else if(btnTag.Contains("levelSelect")) {
			// The scene name is the parent name followed by the grandparent name, e.g. "3" under
			// "Day" gives "3Day".
			transition.SendMessage("NextLevelToLoad", (btn.parent.name + btn.parent.parent.name));
		}
	}
	
	void NoButtonAction(Transform btn) {
		if(btn.tag.Contains("description")) {
			btn.SendMessageUpwards("DisableAll", btn.transform);
		}
		else if(btn.name.Contains("quit")) {
			print("quit");
			Application.Quit();
		}
		else if(btn.tag.Contains("ads")) {
			print("sas");
			// The object's own name is used as the URL.
			Application.OpenURL(btn.name);
		}
	}
	
	void ChangeLanguage(string l) {		
		GameObject[] obj = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		foreach(GameObject o in obj) {
			o.SendMessage("OnChangeLanguage", l, SendMessageOptions.DontRequireReceiver);
		}
	}
	
}
