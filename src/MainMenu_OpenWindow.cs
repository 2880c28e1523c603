using UnityEngine;

/// <summary>
/// Makes this button active, dims the other button and opens its target window.
/// </summary>
public class MainMenu_OpenWindow : MonoBehaviour {

	public Transform sameButton;
	
	public Transform target;
	
	public Transform otherButton;
	
	/// <summary>
	/// White at half alpha: the dimmed look of the other button.
	/// </summary>
	Color alpha;

	// Use this for initialization
	void Start () {

		alpha = Color.white;
		alpha.a = 0.5f;		
		
	}
	
	void OnClickUp(){
		
		otherButton.SendMessage("DisableButton");

		GetComponent<SpriteRenderer>().color = Color.white;

		if(sameButton){
			sameButton.GetComponent<SpriteRenderer>().color = Color.white;
		}

		if(target){
			target.gameObject.SetActive(true);
		}

		// Passes this button to the camera.
		Camera.main.transform.SendMessage("TargetToTrig",transform);

	}
	
	void DisableButton(){
		GetComponent<SpriteRenderer>().color = alpha;
		// target has no null check here, unlike OnClickUp.
		target.gameObject.SetActive(false);
	}

	void OnBackButton1(){
		DisableButton();
	}
}
