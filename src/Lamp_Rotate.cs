/*
 * A searchlight for night levels. It sweeps between euler1 and euler2, pausing delay seconds at
 * each end, and raises the alert when the player stands in its light while not underwater. It is
 * removed together with its parent on Day levels and stops sweeping while an alert is on.
 */
using UnityEngine;

public class Lamp_Rotate : MonoBehaviour {
	
	public bool right;
	public float euler1;
	public float euler2 = 90;
	public float speed = 10;
	public float delay = 1;
	float hspeed;
	bool onAlert;
	// Use this for initialization
	void Start () {
		hspeed = speed;
		if(Application.loadedLevelName.Contains("Day")){
			Destroy(transform.parent.gameObject);
		}
	}
	
	void FixedUpdate () {
		if(onAlert)
			return;
		if(right){
			transform.Rotate(Vector3.forward*-speed*Time.deltaTime* Time.timeScale);
		}else{
			transform.Rotate(Vector3.forward*speed*Time.deltaTime*Time.timeScale);
		}
		// Unity reports this angle from 0 to 360 degrees, so euler1 and euler2 are compared in
		// that range.
		float eulerZ = transform.localEulerAngles.z;
		if(eulerZ<euler1 && right){
			// Zeroing speed holds the lamp still until BeginRotation restores the saved speed.
			speed = 0;
			right = false;
			Invoke("BeginRotation",delay);
		}else if(eulerZ>euler2 && !right){
			speed = 0;
			right = true;
			Invoke ("BeginRotation",delay);
		}
	}
	void BeginRotation(){
		speed = hspeed;
	}

	void OnTriggerStay2D (Collider2D other)
    {
		if(other.tag=="Player"){
			bool underWater = other.GetComponent<Player_Diver_Moving>().underWater;
			if(!underWater && !onAlert){
				onAlert = true;
				Invoke("TurnOnAlert",0.1f);
			}
		}
	}
    void OnBroken()
    {
        transform.parent.gameObject.SetActive(false);
    }

    void OnAlert(bool b)
    {
        onAlert = b;
    }
	void TurnOnAlert(){
		Camera.main.transform.FindChild("onAlert").SendMessage("EnableAlert",0.0f, SendMessageOptions.RequireReceiver);
	}
}
