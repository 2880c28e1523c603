/*
 * Shows the chat box once with this point's sprite when the player rises into the band 0.2 units
 * above it, and hides it six seconds later. The point is removed in levels whose name contains
 * "Day".
 */
using UnityEngine;

public class ChatBox_Point : MonoBehaviour {
	bool isShown;
	bool onShow;
	GameObject chatBox;
	Transform player;
	public Sprite chatBox_text;

	void Start () {
		if(Application.loadedLevelName.Contains("Day")){
			Destroy(gameObject);
		}
		chatBox =Camera.main.transform.FindChild("chatBox").GetChild (0).gameObject;
		player=GameObject.FindWithTag("Player").transform;
	}
	
	void Update () {
		// isShown blocks a second show while the box is open. onShow stays set until the player is
		// more than one unit below or above the point, so lingering nearby does not show it again.
		if (player.position.y > transform.position.y) {
			if(player.position.y<transform.position.y+.2f && !isShown && !onShow){
				chatBox.SetActive(true);
				isShown=true;
				onShow=true;
				CancelInvoke("NotShown");
				Invoke ("NotShown", 6);
				GameObject.FindWithTag("ChatBox").GetComponent<SpriteRenderer>().sprite=chatBox_text;
			}
		}
		if (player.position.y < transform.position.y-1) {
			onShow=false;
		}
		if (player.position.y > transform.position.y+1) {
			onShow=false;
		}
	}
	void NotShown () {	
		chatBox.SetActive(false);
		isShown=false;
	}
}
