using UnityEngine;

public class Medal : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Animation event that passes control up to the parent's CalcMedal.
	/// </summary>
	void NextMedal(){

		SendMessageUpwards("CalcMedal");
		
	}

}
