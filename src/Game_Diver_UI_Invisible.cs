/*
 * Hides the UI with the invisible clip while the player moves or an alert is on, and shows it
 * again only once both flags are off.
 */
using UnityEngine;

public class Game_Diver_UI_Invisible : MonoBehaviour {

	public AnimationClip visible;
	public AnimationClip invisible ; 
	bool onAlert ; 
	bool onMoving ; 
	/// <summary>
	/// onShow records the current state, so a repeated message with the same flag does not replay a
	/// clip.
	/// </summary>
	bool onShow = true;
	void OnMoving(bool b){
		onMoving = b ; 
		if(onAlert)
		return;
		if(b&&onShow){
			animation.clip = invisible;
			onShow = false ; 
			animation.Play();
		}else if(!b&&!onShow){
			animation.clip = visible;
			onShow = true ; 
			animation.Play();
		}
	}

	void OnAlert(bool b){
		onAlert = b; 
		if(onMoving)
			return;
		if(b&&onShow){
			animation.clip = invisible;
			onShow = false ; 
			animation.Play();
		}else if(!b&&!onShow){
			animation.clip = visible;
			onShow = true ; 
			animation.Play();
		}
	}


}
