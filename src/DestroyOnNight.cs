/*
 * Removes its object at start in any level whose name contains "Night".
 */
using UnityEngine;

public class DestroyOnNight : MonoBehaviour {

	void Start () {
		if(Application.loadedLevelName.Contains ("Night")){
			Destroy(gameObject);
		}
	}
	
	void Update () {
		
	}
}
