/*
 * While this close button is active, the other close button is hidden. A click hides the parent,
 * and disabling restores the other button and window and sends PrintPelak to the icon.
 */
using UnityEngine;

public class Close_Biography : MonoBehaviour {

	public Transform closeButton_shohada;
	public Transform shohada_window;
	public Transform shohada_icon;
	void OnEnable () {
		closeButton_shohada.gameObject.SetActive (false);
	}
	void OnClickUp () {
		transform.parent.gameObject.SetActive(false);
	}
	void OnDisable () {
		closeButton_shohada.gameObject.SetActive (true);
		shohada_window.gameObject.SetActive (true);
		shohada_icon.gameObject.SendMessage ("PrintPelak");
	}
}
