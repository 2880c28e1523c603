using UnityEngine;

/// <summary>
/// Runs a guide popup with several pages. OnPopUp moves its parent under the main camera, shows the
/// first sprite and fades the shadow in. Each click hides the current page with Guide_Invisible.
/// NextGuide, expected at the end of that animation, shows the sprite at guideIndex. After the last
/// page, or on back, it sends ClosePopUp upward, fades the shadow out and resets guideIndex to 0.
/// </summary>
public class InGame_Guide : MonoBehaviour {
	
	public Sprite[] guideSprites;
	public Transform guide;
	public Transform shadow;

	Transform player;
	int guideIndex;
	bool onStart = true;

	// Use this for initialization
	void Awake () {
	
	}

	void OnPopUp(){
		// A guide already in progress is not restarted.
		if(guideIndex > 0){
			return;
		}

		transform.parent.SetParent(Camera.main.transform);
		transform.parent.localEulerAngles = Vector3.zero;
		transform.localEulerAngles = Vector3.zero;
		
		var pos = transform.parent.localPosition;
		pos.x = 0;
		pos.y = 0;
		transform.parent.localPosition = pos;
		transform.parent.localScale = Vector3.one;
			
		transform.localPosition = Vector3.up * 20;
		
		guide.GetComponent<SpriteRenderer>().sprite = guideSprites[0];
		
		shadow.renderer.enabled = true;
		// Speed is divided by Time.timeScale so the fade runs at normal speed while the game is
		// slowed.
		shadow.animation["Blur_Visible"].speed =  ( 1 / Time.timeScale);
		shadow.animation.Play("Blur_Visible");

	}
	
	void Child_OnClickDown(){

		guideIndex++;
		
		// With 3 sprites, the first two clicks raise the index to 1 and 2 and lead to those pages;
		// the third reaches 3 and closes the popup.
		if(guideIndex < guideSprites.Length){
			guide.animation["Guide_Invisible"].speed = ( 1 / Time.timeScale);
			guide.animation.Play("Guide_Invisible");
			// The collider stays off until NextGuide, so clicks during the transition are not
			// counted.
			guide.collider2D.enabled = false;
		}else{
			
			SendMessageUpwards("ClosePopUp");
			shadow.animation["Blur_InVisible"].speed =  ( 1 / Time.timeScale);
			shadow.animation.Play("Blur_InVisible");
			guideIndex = 0;
		}
	}

	void NextGuide(){
	
		guide.GetComponent<SpriteRenderer>().sprite = guideSprites[guideIndex];
		
		guide.animation["Guide_Visible"].speed = ( 1 / Time.timeScale);
		guide.animation.Play("Guide_Visible");
		
		guide.collider2D.enabled = true;
	}
	
	void OnBackButton1(){
			
		SendMessageUpwards("ClosePopUp");
		shadow.animation["Blur_InVisible"].speed =  ( 1 / Time.timeScale);
		shadow.animation.Play("Blur_InVisible");
		guideIndex = 0;
		
	}
	
}
