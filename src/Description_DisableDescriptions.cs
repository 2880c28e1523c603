/*
 * Shows a description panel for a selected item. DisableAll copies the sprite of the item's "text"
 * child into the panel, places the panel 1.3 units below the item, enlarges the item's "obj" child
 * to 1.2 and sends TargetToTrig to the main camera. OnBackButton1 restores that scale and hides
 * the panel. A left mouse press stops this object's animation.
 */
using UnityEngine;

public class Description_DisableDescriptions : MonoBehaviour {
	
	public Transform description;
	public Transform text_description;
	public Transform scroll;
	
	Transform clickedDown_transform;
	Transform clickedUp_transform;
	
	Transform lastSelected;
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetMouseButtonDown(0)){
			animation.Stop();
		}
		
	}
	
	void DisableAll(Transform obj){
		
		lastSelected = obj;
		
		description.gameObject.SetActive(true);
		
		text_description.GetComponent<UnityEngine.UI.Image>().sprite = lastSelected.FindChild("text").GetComponent<UnityEngine.UI.Image>().sprite;
		text_description.GetComponent<UnityEngine.UI.Image>().SetNativeSize();
		
		var pos1 = description.position;
		pos1.y = lastSelected.position.y - 1.3f;
		description.position = pos1;
		
		Camera.main.SendMessage("TargetToTrig" , transform);

		lastSelected.FindChild("obj").localScale = Vector3.one * 1.2f;
		
	}
	
	public void OnBackButton1(){

		// Uses lastSelected, so DisableAll must have run first.
		lastSelected.FindChild("obj").localScale = Vector3.one;

		description.gameObject.SetActive(false);
	}
	
}
