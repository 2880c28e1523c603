using UnityEngine;

public class JoyStick_ChildOfCamera : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
	
		// Reparenting in Awake keeps the joystick moving with the camera from the first frame.
		transform.SetParent(Camera.main.transform);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
