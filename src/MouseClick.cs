/*
 * Acts as the input hub of a scene: it raycasts the mouse position each frame and turns presses
 * into OnClickDown, OnClick and OnClickUp messages for its own components, the hit object and, as
 * Child_ messages, the hit object's ancestors. On wake it makes sure root Transition and, in
 * menus, Music objects exist, and at start it tells every GameObject OnStartLevel.
 */
using UnityEngine;

public class MouseClick : MonoBehaviour {
	
	RaycastHit2D hit;
	Vector3 deltaPos;
	Transform target;

	Vector3 onClickDownPosition;
	Vector3 onClickUpPosition;
	
	public GameObject Music;
	public GameObject Transition;
	
	void Awake() {
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Time.timeScale = 1;
		
		GameObject obj = null;
		
		// Comparing with false uses Unity's object-to-bool conversion, so this is true when no
		// root object named Transition exists.
		if(transform.Find("/Transition") == false) {
			obj = Instantiate(Transition, Transition.transform.position, transform.rotation) as GameObject;			
			obj.name = "Transition";
		}
		
		if(transform.name.Contains("Menu") == true) {
			if(transform.Find("/Music") == false) {			
				obj = Instantiate(Music, Music.transform.position, transform.rotation) as GameObject;			
				obj.name = "Music";
			}
		}
		
		if(Application.loadedLevelName.Contains("Day") || Application.loadedLevelName.Contains("Night")) {
			string gameOver = PlayerPrefs.GetString("GameOver", "false");
			string lvl_gameOver = PlayerPrefs.GetString(Application.loadedLevelName + "_GameOver", "false");
			
			// Each level reacts to a game over once: its own flag is set here, so OnResetPoint
			// goes out only on the first load after GameOver becomes "true".
			if(gameOver == "true" && lvl_gameOver == "false")
			{
				PlayerPrefs.SetString(Application.loadedLevelName + "_GameOver", "true");
				GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
				foreach(GameObject o in gameObjects) {
					o.SendMessage("OnResetPoint", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	void Start () {
		if(Application.loadedLevelName.Contains("Day") || Application.loadedLevelName.Contains("Night")) {
			GameObject[] obj = FindObjectsOfType(typeof(GameObject)) as GameObject[];
			foreach(GameObject o in obj) {
				o.SendMessage("OnCheckPoint", transform, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		foreach(GameObject o in gameObjects) {
			o.SendMessage("OnStartLevel", SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
	void Update () {		
		if(Input.GetMouseButtonDown(0)){
		    // A zero direction makes the raycast a point test for the collider under the cursor.
		    hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			onClickDownPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		    if (hit) {			
				// Sent to this GameObject first, so its other components see the press before the
				// hit object does.
				SendMessage("OnClickDown", hit, SendMessageOptions.DontRequireReceiver);
				hit.transform.SendMessage("OnClickDown", hit, SendMessageOptions.DontRequireReceiver);
				hit.transform.SendMessageUpwards("Child_OnClickDown", hit, SendMessageOptions.DontRequireReceiver);
				
			}		    
		}
		else if (Input.GetMouseButton(0)) {
			hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
		    if (hit) {
				SendMessage("OnClick", hit, SendMessageOptions.DontRequireReceiver);
				hit.transform.SendMessage("OnClick", hit, SendMessageOptions.DontRequireReceiver);
				hit.transform.SendMessageUpwards("Child_OnClick", hit, SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (Input.GetMouseButtonUp(0)) {
			hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			onClickUpPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			bool drag = false;
			
			Vector3 dragAmount = onClickUpPosition - onClickDownPosition;
			
			dragAmount.x = Mathf.Abs(dragAmount.x);
			dragAmount.y = Mathf.Abs(dragAmount.y);
			
			// Movement is measured as |dx|+|dy| in world units: pressed at (0,0) and released at
			// (1.5,1) gives 2.5, a drag, so no OnClickUp is sent.
			if(dragAmount.x + dragAmount.y > 2) {
				drag = true;
			}
			
		    if (hit && drag == false) {
				SendMessage("OnClickUp", hit, SendMessageOptions.DontRequireReceiver);
				hit.transform.SendMessage("OnClickUp", hit, SendMessageOptions.DontRequireReceiver);
				hit.transform.SendMessageUpwards("Child_OnClickUp", hit, SendMessageOptions.DontRequireReceiver);
			}			
		}	
	}
	
	void GetTarget(Transform t){
		target = t;
	}
	
	
}
