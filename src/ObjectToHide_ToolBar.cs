/*
 * Progress bar for tool use. GetTarget binds it to one target and moves it to the target's
 * bar_position child, or to the target itself. GetValue then adds to fill until it passes 1,
 * broadcasts FinishPosition to the target and empties the bar one second later.
 */
using UnityEngine;

public class ObjectToHide_ToolBar : MonoBehaviour {

	float fill;
	UnityEngine.UI.Image fill_Image ;
	Transform target;

	void Awake () {
		fill_Image = GetComponent<UnityEngine.UI.Image>();
		}

	void Update(){
		if(Input.GetMouseButtonUp(0)){
		// Releasing the mouse drops the target 0.02 s later, which stops further filling.
		Invoke("NullTarget" , 0.02f);	
		}
	}
	void NullTarget(){
		if(target ){
			target.SendMessage("OnToolbar" , false);
			target = null ;
		}
	}
	void GetValue (float a){

		fill += a;
		if(fill >1 ){
			fill = 1 ;
			target.BroadcastMessage("FinishPosition");
			Invoke("Render" , 1f);
			target.SendMessage("OnToolbar" , false);
			target = null ;
		}
		fill_Image.fillAmount = fill ;
	}
	
	void Render (){
		fill_Image.fillAmount = 0 ;
		fill = 0 ;
	}
	void ResetValue (){ Render(); }

	void GetTarget (Transform t){
		// Switching targets first tells the old target to stop feeding values.
		if(target){
			target.SendMessage("OnToolbar" , false);
		}
		target = t ;
		target.SendMessage("OnToolbar" , true);
		if(t.FindChild("bar_position")){
		transform.position = t.FindChild("bar_position").position;
		}else {
			 transform.position = t.position;
		}
		Vector3 pos = transform.position ;
		pos.z = -25;
		transform.position = pos;
		fill = 0 ; 	 
	}
}
