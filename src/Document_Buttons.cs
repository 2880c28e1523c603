/*
 * Lets child buttons choose a document page. A press records the hit button. A release on that
 * same button copies its first child's sprite into the text image, resets the text position and
 * sends the text ChangeText. The other buttons go back to full scale, and the clicked one shrinks
 * to 0.95 a moment later.
 */
using UnityEngine;

public class Document_Buttons : MonoBehaviour {
	
	public Transform text;

	Sprite sp;

	Transform onClicked;
	
	// Use this for initialization
	void Start () {
	
		transform.GetChild(2).localScale = Vector3.one * .95f;

	}
	
	void Child_OnClickUp(RaycastHit2D hit){

		// A release on a different button than the one pressed is ignored.
		if(onClicked == hit.transform){

			sp = hit.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
			
			text.GetComponent<UnityEngine.UI.Image>().sprite = sp;
			text.GetComponent<UnityEngine.UI.Image>().SetNativeSize();
			
			text.localPosition = Vector3.zero;
			text.SendMessage("ChangeText");
			
			for(int i = 0; i < transform.childCount; i++){
				if(transform.GetChild(i) != onClicked){
					transform.GetChild(i).localScale = Vector3.one;
				}
			}
			
			Invoke("MakeSmall",0.005f);
			
		}
	}

	void Child_OnClickDown(RaycastHit2D hit){
		onClicked = hit.transform;
	}

	void OnChangeText(){
	}
		
	void MakeSmall(){
		onClicked.localScale = Vector3.one * .95f;
		onClicked = null;
	}
}
