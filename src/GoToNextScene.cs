/*
 * Loads the scene named by levelName, either at once or after a pop-up closes, with an optional
 * blur first. OnClickUp sends OnEndLevel to every GameObject and then asks popUp to close, or goes
 * on directly when there is none. The pop-up's OnStart_EndPopUp and OnEndPopUp notifications then
 * play the button animations and load the level. They do so only after a click, or after Escape
 * when onBackButton is set.
 */
using UnityEngine;

public class GoToNextScene : MonoBehaviour {
	Transform transition ; 
	Transform blur;
	
	public Transform popUp ;
	public Transform backButton;
	public Transform forwardButton;
	public string levelName;
	public bool enableTransition;
	public bool blurOn ;
	public bool onBackButton;
	public bool back_onPopUp;
	public bool back_onEndPopUp;
	public bool forward_onPopUp;
	public bool forward_onEndPopUp;
	bool onClickUp;
	bool InputBackButton;
	void Start(){
		// The leading slash makes Find search from the scene root, so Transition must be a root
		// object.
		transition =transform.Find("/Transition");
		blur = Camera.main.transform.FindChild("Blur");
			if(enableTransition){
				EnableTransition(enableTransition);
			}
		}
	
	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Nothing resets this flag, so after one Escape press any later end of this pop-up
			// loads the level when onBackButton is set.
			InputBackButton = true ; 	
		}
	}
	void OnClickUp(){
		foreach(GameObject g in FindObjectsOfType(typeof(GameObject))){
			g.SendMessage("OnEndLevel" , SendMessageOptions.DontRequireReceiver);
			}
		onClickUp = true ; 
		if(popUp){
			popUp.SendMessage("ClosePopUp");
		}else {
			GotoNext();
		}
	}
	void EnableTransition (bool b ){
		transition.SendMessage("EnableTransition" , b);
	}

	void GotoNextLevelAfterBlur(){
		Application.LoadLevel(levelName);
	}
	void OnEndPopUp(Transform t ){
		// Every pop-up may send these notifications; only the one assigned to popUp is acted on.
		if(popUp == t){
			if(onClickUp||(onBackButton&&InputBackButton)){
			GotoNext();
			}
		}
	}
	void OnPopUp(Transform t){
		
		if(popUp == t){
			if(back_onPopUp){
				backButton.animation.Play("MainMenu_BackButtun_Up");
			}
			if(forward_onPopUp){
				forwardButton.animation.Play("MainMenu_BackButtun_Up");
			}
		}
	}
	void OnStart_EndPopUp(Transform t){
		if(popUp == t){
			if(onClickUp||(onBackButton&&InputBackButton)){
				if(back_onEndPopUp){
					backButton.animation.Play("MainMenu_BackButtun_Down");
				}
				if(forward_onEndPopUp){
					forwardButton.animation.Play("MainMenu_BackButtun_Down");
				}
				// Here, as in OnClickUp, SendMessage reaches only each object's own components.
				foreach(GameObject g in FindObjectsOfType(typeof(GameObject))){
			g.SendMessage("OnEndLevel" , SendMessageOptions.DontRequireReceiver);
			}
			}
		}
	}

	void GotoNext (){
		if(blurOn){
			blur.SendMessage("Visible");
			// The 0.3 s delay gives the blur time to show before LoadLevel replaces the scene.
			Invoke("GotoNextLevelAfterBlur" , 0.3f);
		}else {
			Application.LoadLevel(levelName);
		}
	}
}
