/*
 * Turns mouse movement into drag messages for a Transform handed over by GetTarget, sending OnDrag
 * with the offset since the press while the button is held, then OnDragUp on release.
 */
using UnityEngine;

public class Drag : MonoBehaviour {
	RaycastHit2D hit;
	Vector3 deltaPos;
	Transform target;
	
	// Update is called once per frame
	void Update () {
		if(target) {
			if (Input.GetMouseButton(0)) {
				Vector3 pPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);				
				// Subtracting the press position gives the offset: pressed at (2,3) and now at
				// (5,3) sends (3,0,0).
				pPos -= deltaPos;			
				target.SendMessageUpwards("OnDrag", pPos, SendMessageOptions.DontRequireReceiver);
			}else if (target && Input.GetMouseButtonUp(0)) {					
				target.SendMessageUpwards("OnDragUp", SendMessageOptions.DontRequireReceiver);
				target = null;
			}
		}
	}
	
	void OnClickDown(RaycastHit2D hit) {	
		deltaPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		hit.transform.SendMessageUpwards("OnDragDown", SendMessageOptions.DontRequireReceiver);
	}

	void OnClick() {
		if(target) {
		}
	}
	
	void OnClickUp() {
		
	}
	
	void NullDragging() {
		if(target) {
			target.SendMessage("OnDragUp");
			target = null;
		}
	}
	
	void OnLoseLevel() {
		if(target) {
			target = null;
		}
	}
	
	void GetTarget(Transform t) {
		target = t;
	}

}
