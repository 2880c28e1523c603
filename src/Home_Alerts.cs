/*
 * Shows an alert with the visible clip and registers it with the main camera; a click or
 * OnBackButton1 hides it and clears that camera target.
 */
using UnityEngine;

public class Home_Alerts : MonoBehaviour {

	public AnimationClip visible;
	public AnimationClip InVisible;

	void PlayAnimation(){
		animation.clip = visible;
		animation.Play();
		Camera.main.SendMessage("TargetToTrig" ,transform);
	}

	void OnClickDown(){
		animation.Stop();
		// Cancels a pending timed hide so it cannot replay the hide clip after the click.
		CancelInvoke("InVisibleAnimation");
		animation.clip = InVisible;
		animation.Play();
		Camera.main.SendMessage("NullTheTargetForBackButton" ,transform);
	}

	void InVisibleAnimation (){
		animation.clip = InVisible ; 
		animation.Play();
		Camera.main.SendMessage("NullTheTargetForBackButton" ,transform);
	}

	void OnBackButton1 (){
		OnClickDown();
	}

}
