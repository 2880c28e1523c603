using UnityEngine;

public class RotateFireBullet : MonoBehaviour {
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns clockwise at 30 degrees per second.
		transform.Rotate(Vector3.forward * Time.deltaTime * -30);
	}
}
