/*
 * Forwards on-screen button presses to the player. A name containing "bullet" shoots on release,
 * and a name containing "bomb" shoots on press.
 */
using UnityEngine;

public class Bullet_Button_OnClick : MonoBehaviour {

	Transform player;
	void Start () {
		player=GameObject.FindWithTag("Player").transform;
	}

	void OnClickUp() {
		if (transform.name.Contains ("bullet")) {
			player.SendMessage ("ShootBullet");
		}
	}
	void OnClickDown() {
		if (transform.name.Contains ("bomb")) {
			player.SendMessage ("ShootBomb");
		}
	}
}
