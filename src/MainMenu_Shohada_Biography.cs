/*
 * Lists name plates and opens a biography for the one clicked. PrintPelak turns on each numbered
 * child whose "Sarband" key in PlayerPrefs is "true". A click loads the sprite at resourcePath
 * plus the child's name, hides all plates and opens the biography window. Enabling the object or
 * pressing back returns to the list.
 */
using UnityEngine;

public class MainMenu_Shohada_Biography : MonoBehaviour {

	public string resourcePath;

	public Transform image;
	public Transform biography_window;
	public Transform blank_Names;

	public Transform noShohada;

	void OnEnable(){

		biography_window.gameObject.SetActive(false);
		blank_Names.gameObject.SetActive(true);
		
		PrintPelak();

	}

	void Child_OnClickUp(RaycastHit2D hit){

		Transform parent = hit.transform;

		image.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>(resourcePath + parent.name);
		image.GetComponent<UnityEngine.UI.Image>().SetNativeSize();

		biography_window.gameObject.SetActive(true);
		blank_Names.gameObject.SetActive(false);

		for(int i = 0; i < transform.childCount; i++){
			transform.GetChild(i).renderer.enabled = false;
		}

		Camera.main.SendMessage("TargetToTrig" , transform);
	}

	void OnBackButton1(){

		biography_window.gameObject.SetActive(false);
		blank_Names.gameObject.SetActive(true);

		PrintPelak();

	}

	void PrintPelak(){
		
		bool isThereSarband = false;
		
		// daryaftane sarbandan
		
		for(int i = 1; i < transform.childCount + 1; i ++){
			
			string s = PlayerPrefs.GetString("Sarband" + i.ToString(),"false");
			if(s == "true"){
				Transform child = transform.FindChild(i.ToString());
				child.renderer.enabled = true;
				child.collider2D.enabled = true;
				isThereSarband = true;
			}
		}
		
		// With no plate turned on, noShohada is activated and sent a click.
		if(!isThereSarband){
			noShohada.gameObject.SetActive(true);
			noShohada.SendMessage("OnClickUp");
		}
	}

}
