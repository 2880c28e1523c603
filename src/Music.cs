using UnityEngine;

/// <summary>
/// Survives scene loads and removes itself once a Day or Night level is loaded.
/// </summary>
public class Music : MonoBehaviour {
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {	
		if(Application.loadedLevelName.Contains("Night") || Application.loadedLevelName.Contains("Day")) {
			Destroy(gameObject);
		}
	}
}
