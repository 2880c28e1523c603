/*
 * Shows and hides a pop-up panel. On enable it can pause play by setting timeScale to 0.0001,
 * centre itself on the camera, fade or blur the view, broadcast OnPopUp to every GameObject and
 * register with the camera's back-button target. Closing through ClosePopUp or OnBackButton1 plays
 * PopDown when clips exist and otherwise goes straight to DisableGameObject. DisableGameObject
 * restores timeScale, broadcasts OnEndPopUp and deactivates this object, or its parent when
 * isChild is set.
 */
using UnityEngine;

public class PopUp : MonoBehaviour {
	
	public float animationSpeed = 1;
	public bool blurOn;
	public bool blurOff;
	public bool center = true;
	public bool returnButton = true;
	public bool pause = true;
	public bool fadeOn = true;
	public bool fadeOff = true;
	public bool sendOnPopUp = true;
	public bool sendOnEndPopUp = true;
	public bool sendOnPopUp_OnEnd;
	public bool sendOnStart_EndPopUp = true;
	public bool isChild;
	public AnimationClip popUp,popDown;
	private Transform Blur;
	
	// Use this for initialization
	void Awake () {
		if(popUp){
			// Both clips are registered only when popUp is set, so popDown must be assigned with
			// it.
			animation.AddClip(popUp,"PopUp");
			animation.AddClip(popDown,"PopDown");
		}
		Blur = Camera.main.transform.FindChild("Blur");
	}

	void OnEnable () {
		transform.eulerAngles = Vector3.zero;
		if(pause){
			// With a tiny nonzero timeScale, the scaled Invoke delays below still elapse.
			Time.timeScale = .0001f;
		}
		if(center){
			var cameraPos = Camera.main.transform.position;
			cameraPos.z = transform.position.z;
			transform.position = cameraPos;
		}
		if(popUp){
			// A delay of timeScale/100 scaled seconds is 0.01 real seconds at any timeScale; at
			// 0.0001 it is 0.000001.
			Invoke("PlayAnimation1",Time.timeScale/100);
		}
		if(fadeOn){
			Camera.main.SendMessage("Half");
		}
		if(blurOn){
			Blur.SendMessage("Visible");
		}
		if(sendOnPopUp){
			var gos = (GameObject[])FindObjectsOfType(typeof(GameObject));
			foreach(var go in gos){
				go.SendMessage("OnPopUp",transform,SendMessageOptions.DontRequireReceiver);
			}
		}
		if(returnButton){
			if(isChild){
				// For a child pop-up, the parent is registered, and it is the parent that is later
				// deactivated.
				Camera.main.SendMessage("TargetToTrig",transform.parent);
			}else{
				Camera.main.SendMessage("TargetToTrig",transform);
			}
		}
	}
	void PlayAnimation1(){
		// Dividing by timeScale keeps the real playback speed, so animationSpeed 1 at timeScale
		// 0.0001 gives 10000.
		animation["PopUp"].speed = animationSpeed/Time.timeScale;
		animation.Play("PopUp");
	}
	void ClosePopUp () {
		// The back button stays off while closing and is turned back on in DisableGameObject.
		Camera.main.GetComponent<BackButton>().enabled = false;
		if(popUp){
			Invoke("PlayAnimation2",Time.timeScale/100);
		}else{
			if(returnButton){
				if(isChild){
					Camera.main.SendMessage("NullTheTargetForBackButton",transform.parent);
				}else{
					Camera.main.SendMessage("NullTheTargetForBackButton",transform);
				}
			}
			DisableGameObject();
		}
	}
	void PlayAnimation2(){
		animation["PopDown"].speed = animationSpeed/Time.timeScale;
		animation.Play("PopDown");
		if(returnButton){
			if(isChild){
				Camera.main.SendMessage("NullTheTargetForBackButton",transform.parent);
			}else{
				Camera.main.SendMessage("NullTheTargetForBackButton",transform);
			}
		}
		
		if(sendOnStart_EndPopUp){
			// This broadcast reaches only objects that FindObjectsOfType returns, and each one is
			// sent the message without needing a receiver.
			var gos = (GameObject[])FindObjectsOfType(typeof(GameObject));
			foreach(var go in gos){
				go.SendMessage("OnStart_EndPopUp",transform,SendMessageOptions.DontRequireReceiver);
			}
		}

		if(fadeOff){
			Camera.main.SendMessage("In");
		}
	}
	
	void PopUp_OnEnd1(){
		if(!sendOnPopUp_OnEnd){
			return;
		}
		var gos = (GameObject[])FindObjectsOfType(typeof(GameObject));
		foreach(var go in gos){
			go.SendMessage("PopUp_OnEnd",transform,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void DisableGameObject(){
		Camera.main.GetComponent<BackButton>().enabled = true;
		if(blurOff){
			Blur.SendMessage("InVisible");
		}
		if(pause){
			Time.timeScale = 1;
		}
		if(sendOnEndPopUp){
			var gos = (GameObject[])FindObjectsOfType(typeof(GameObject));
			foreach(var go in gos){
				go.SendMessage("OnEndPopUp",transform,SendMessageOptions.DontRequireReceiver);
			} 
		}
		if(isChild){
			transform.parent.gameObject.SetActive(false);
		}else{
			gameObject.SetActive(false);
		}
	}
	
	void OnBackButton1(){
		if(popUp){
			ClosePopUp();
		}else{
			if(returnButton){
				if(isChild){
					Camera.main.SendMessage("NullTheTargetForBackButton",transform.parent);
				}else{
					Camera.main.SendMessage("NullTheTargetForBackButton",transform);
				}
			}
			DisableGameObject();
		}
	}
}
