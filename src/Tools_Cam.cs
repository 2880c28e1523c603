/*
 * Zooms the main orthographic camera out by inc_size on each OnDrag1 call once this object is more
 * than 1 unit from its start, capped at maxSize. OnClickUp steps it back toward the starting size
 * every 0.02 s.
 */
using UnityEngine;

public class Tools_Cam : MonoBehaviour {
	Vector3 firstPos ;
	bool zoomOut ;
	float minSize ;
	public float maxSize ; 
	float size ;
	public float inc_size = 0.0001f;

	// Use this for initialization
	void Start () {
		minSize = Camera.main.orthographicSize;
		size = minSize ;
		// A maxSize below the starting size is raised to it, which leaves no room to zoom.
		if(maxSize < minSize){
		   maxSize = Camera.main.orthographicSize;
		}
		firstPos = transform.position ; 
		zoomOut = false;
	}
	void OnDrag1(){
		CancelInvoke("ReturnToDefault");
	float d = Vector2.Distance(transform.position , firstPos);
	print("AAA");
	if(d > 1){
	size += inc_size;
	if(size > maxSize){
		size = maxSize;
		}
	Camera.main.orthographicSize = size;	
		}
		}
	void OnClickUp (){
		CancelInvoke("ReturnToDefault");	
		ReturnToDefault();
		}
		
	void ReturnToDefault (){
		size -= inc_size;
		// The repeat stops once the size is clamped to minSize.
		if(size<minSize){
			size = minSize ;
		}else {
			Invoke("ReturnToDefault" , 0.02f);
		}
		Camera.main.orthographicSize = size;
	}
	
	}
