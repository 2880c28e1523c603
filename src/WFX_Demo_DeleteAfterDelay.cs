using UnityEngine;

public class WFX_Demo_DeleteAfterDelay : MonoBehaviour {
	public float delay = 1;
	
	// Update is called once per frame
	void Update () {
		delay -= Time.deltaTime;
		// The object is removed on the first frame that delay drops below zero.
		if (delay < 0){
			Destroy(gameObject);
		}
	}
}
