/*
 * Eases the camera each frame toward the player, raised by yDistance, clamped to X and Y limits
 * and held at z -35. Lock_Camera freezes its height in Night scenes and EndLevel swaps in the
 * end-level X limits.
 */
using UnityEngine;

public class Camera_FollowTarget : MonoBehaviour {
	
	Transform player;
	public float minXLimit;
	public float maxXLimit;
	public float minXLimit_OnEndLevel;
	public float maxXLimit_OnEndLevel;
	public float minYLimit;
	public float maxYLimit;
	public float yDistance;
	public float speed = 10;
	bool lock_camera;
	Vector3 target;
	
	float maxPos;
	
	bool endLevel = false;
	
	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {	
	
		if(Input.GetKeyDown("l"))
			lock_camera = false;		
		
		target = player.position;
		
		target.y += yDistance;
		
		if(target.y > maxPos) {
			maxPos = target.y;
		}
		
		// After a drop of more than 5 below the highest target seen, the height holds: with maxPos
		// 20, a target of 14 keeps the current camera y.
		if(target.y < maxPos - 5f) {
			target.y = transform.position.y;
		}
		
		// we X limit
		if(endLevel == false) {
			if(target.x > maxXLimit) {
				target.x = maxXLimit;
			}
			else if(target.x < minXLimit) {
				target.x = minXLimit;
			}
		}
		else {
			if(target.x > maxXLimit_OnEndLevel) {
				target.x = maxXLimit_OnEndLevel;
			}
			else if(target.x < minXLimit_OnEndLevel) {
				target.x = minXLimit_OnEndLevel;
			}
		}
		
		// we Y limit
		if(lock_camera == false) {
			if(target.y > maxYLimit) {
				target.y = maxYLimit;
			}
			else if(target.y < minYLimit) {
				target.y = minYLimit;
			}
			
		}
		else {
			target.y = transform.position.y;
		}
		
			
		target.z = -35;
		
		// Covers speed*deltaTime of the remaining gap per frame, so a speed of 10 at 60 fps closes
		// about a sixth of it.
		transform.position = Vector3.Lerp(transform.position, target, speed * Time.deltaTime);
		
	}
	
	void Lock_Camera(bool b) {
		if(Application.loadedLevelName.Contains("Night") == false) {		
			lock_camera = false;
			return;		
		}
		
		if(b == false) {
			// Unlocking waits 0.2 s, and a lock request arriving in that time cancels it.
			Invoke("DisableLockCamera", 0.2f);
		}
		else {
			lock_camera = true;
			CancelInvoke("DisableLockCamera");
		}
	}
	
	void DisableLockCamera() {
		lock_camera = false;
	}
	
	void EndLevel(bool b) {
		endLevel = b;
	}
}
