/*
 * On Android only, calls AndroidBridge.sendInformation once at start.
 */
using UnityEngine;

public class Main : MonoBehaviour {
	
	void Start () {
		if(Application.platform == RuntimePlatform.Android){
			AndroidBridge.sendInformation();
		}
	}
}
