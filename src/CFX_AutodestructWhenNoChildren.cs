using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{

	// Update is called once per frame
	void Update ()
	{
		// Checked every frame; the object goes once its last child is gone.
		if(transform.childCount == 0)
			GameObject.Destroy(gameObject);
	}
}
