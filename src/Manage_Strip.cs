/*
 * SetStrip keeps only the given child and destroys all the others; Destroy takes effect after the
 * frame, so the index loop over childCount stays valid.
 */
using UnityEngine;

public class Manage_Strip : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	
	}

    void SetStrip(Transform t)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i) != t)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }

    }

}
