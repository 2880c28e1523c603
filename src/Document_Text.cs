/*
 * Scrolls the text back to the top by zeroing its local y, then notifies the buttons object.
 */
using UnityEngine;

public class Document_Text : MonoBehaviour {

	public Transform buttons;

	void ChangeText(){
		var pos = transform.localPosition;
		pos.y = 0;
		transform.localPosition = pos;

		buttons.SendMessage("OnChangeText");
	}


}
