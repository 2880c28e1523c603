/*
 * Turns off this object's graphic raycaster while a pop-up is open, so its UI ignores clicks, and
 * turns it back on when the pop-up ends.
 */
using UnityEngine;

public class DisableUI_OnPopUp : MonoBehaviour {

	void Start () {
	}
	void OnPopUp () {
		GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled=false;
	}
	void OnEndPopUp () {
		GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled=true;
	}
}
