/*
 * Reads the saved level to play, defaulting to Night1, and on click asks the root Transition
 * object to load it. The button removes itself when that level is Day4.
 */
using UnityEngine;

public class Continue_Button : MonoBehaviour {

	string nextLevel;
	Transform transition;
	void Start () {
		transition=transform.Find("/Transition");
		nextLevel=PlayerPrefs.GetString("LevelToPlay","Night1");
		if(nextLevel=="Day4")Destroy(gameObject);
	}
	
	void OnClickUp () {
		transition.SendMessage("NextLevelToLoad",nextLevel);
	}
	
}
