using UnityEngine;

public class InGame_Guide_Child : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Called from an animation event when the hide animation finishes.
	/// </summary>
	void EndAnimation(){
		SendMessageUpwards("NextGuide");
	}
}
