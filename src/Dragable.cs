/*
 * Moves the object by drag offsets that the main camera reports. OnDragDown registers the object
 * with the camera and saves its start, OnDrag follows, and OnDragUp snaps it back when
 * returnObject is set.
 */
using UnityEngine;

public class Dragable : MonoBehaviour {

	 public bool nullX;
	 public bool nullY;
	 public Vector3 distWithMouse;
	 public bool returnObject;
	 public bool dragEnable=true;
	 Transform myTransform;
	
	void Awake () {
		myTransform=transform;
	}
	
	Vector3 onClickDown_Position;
	Vector3 firstPos;
	void OnDragDown () {
		firstPos=transform.localPosition;
		onClickDown_Position=transform.position;
		 Camera.main.SendMessage ("GetTarget" , transform);
	}
	void OnDragUp () {
		if (returnObject && dragEnable ) {
			myTransform.localPosition=firstPos;
		}
	}

	 
	/// <summary>
	/// mousePos is added to the world position saved on press, so it acts as an offset. Zeroing x
	/// or y locks that axis. OnDrag1 is sent even when dragging is disabled.
	/// </summary>
	void OnDrag ( Vector3 mousePos) {
		if (nullX) {
			 mousePos.x=0;
		}
		if (nullY) {
			 mousePos.y=0;
		}
		if(dragEnable)
		myTransform.position=mousePos+onClickDown_Position+distWithMouse;
		SendMessage ("OnDrag1" , SendMessageOptions.DontRequireReceiver);
	}
	void EnableDragging ( bool b) {
		 dragEnable=b;
	}
}
