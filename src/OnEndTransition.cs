/*
 * Passes GoToNextLevel on as LoadLevelString to this object or its ancestors.
 */
using UnityEngine;

public class OnEndTransition : MonoBehaviour {

	void GoToNextLevel() {
		SendMessageUpwards("LoadLevelString");
	}
}
