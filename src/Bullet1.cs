/*
 * Moves a projectile along its local up axis every physics step and removes it on a hit, when it
 * is off screen, or after four seconds. Awake scales the speed by the level name, sets the layer
 * collisions to ignore, and schedules Created. Created allows the off-screen check only after a
 * tenth of a second, so a bullet whose renderer has not yet been seen is not removed straight
 * away.
 */
using UnityEngine;

public class Bullet1 : MonoBehaviour {

	public float speed = 10;
	Transform player;
	public bool enemy;
	public bool changeSpeedOnLevelIndex;
	void Awake () {
		string levelName = Application.loadedLevelName;
		if (changeSpeedOnLevelIndex) {
			// "2" is checked before "3", so a name that contains both gets the 1.2 factor. For
			// example, a speed of 10 becomes 12.
			if (levelName.Contains ("2")) {
				speed*=1.2f;
			} else if (levelName.Contains ("3")) {
				speed*=1.4f;
			}
		}

		player = GameObject.FindWithTag ("Player").transform;
		Physics2D.IgnoreLayerCollision (gameObject.layer, 10, true);
		Physics2D.IgnoreLayerCollision (gameObject.layer, 2, true);
		if (enemy)
			Physics2D.IgnoreLayerCollision (gameObject.layer, 8, true);
		else
			Physics2D.IgnoreLayerCollision (gameObject.layer, 9, true);
		Destroy (gameObject, 4);
		GetComponent<Collider2D>().enabled = true;

		Invoke ("Created", .1f);
	}
	public GameObject particle_OnDestroy;
	bool created;
	void Created(){
		created = true;
		
	}

	void FixedUpdate () {
		transform.Translate (Vector3.up * Time.deltaTime * speed);
		if (GetComponent<Renderer>() && !GetComponent<Renderer>().isVisible && created)
			Destroy (gameObject, .1f);
	}
	
	void OnTriggerEnter2D (Collider2D trig) {
		
		// Other bullets and DestructOthers objects pass through without effect. A player bullet
		// also passes through the player.
		if (trig.name.Contains ("bullet") || trig.name.Contains ("DestructOthers") || (trig.name.Contains ("Player") && !enemy)) return;
		// Checks this bullet's own name, not the enemy flag, to let enemy shots pass through
		// enemies.
		if (trig.tag == "enemy" && transform.name.Contains ("enemy"))return;
		if (particle_OnDestroy) {
			Vector3 pos = transform.position;
			pos.z=-6;
			Instantiate (particle_OnDestroy, pos, transform.rotation);
		}

		// Reaches this object and its children before it is destroyed. A receiver is optional.
		BroadcastMessage ("ReadyToDestruction", SendMessageOptions.DontRequireReceiver);
		Destroy (gameObject);
	}
	
	void EnableFire () {
		transform.GetChild (0).gameObject.SetActive (true);
	}
}
