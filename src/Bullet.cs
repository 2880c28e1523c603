/*
 * Destroys its object after lifeTime seconds or on its first collision.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public float lifeTime = 3;

	// Use this for initialization
	void Start ()
	{
		Destroy(gameObject, lifeTime);
	}

	void OnCollisionEnter ()
	{
		Destroy(gameObject);
	}
}
