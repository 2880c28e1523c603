/*
 * When a child click is released on the forward button, resets this object's local position to
 * zero and deactivates it; any other hit is ignored.
 */
using UnityEngine;

public class GhavasDanestani_OnClick : MonoBehaviour {

	public Transform ghavas_menu;

	public Transform back_Button;
	public Transform forward_Button;


	Color alpha = new Color(1.0f, 1.0f, 1.0f, 0.5f);

	void OnEnable(){
		
	}


	void Child_OnClickUp(RaycastHit2D hit){
		
		Transform parent = hit.transform;
		
		if(parent == forward_Button){
		
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.SetActive(false);
			
		}
		
	}



}
