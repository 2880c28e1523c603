/*
 * Each physics step, eases the camera a tenth of the way toward the target's x and its z plus
 * ZOffset, keeping the camera's own height.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public Transform target;
	public float ZOffset;
	// Use this for initialization
	void Start () {
	
	}
		
	void FixedUpdate () {
		Vector3 pos = new Vector3(target.position.x, transform.position.y, target.position.z + ZOffset);
		transform.position = Vector3.Lerp(transform.position, pos, 0.1f);
	}

}
