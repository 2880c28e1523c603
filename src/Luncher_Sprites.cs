/*
 * Chooses this object's sprite from the first of "1", "2" or "3" found in the scene name, checked
 * in that order, so a name with both 1 and 3 uses sprites[0]. Any other name keeps the current
 * sprite.
 */
using UnityEngine;

public class Luncher_Sprites : MonoBehaviour {
	public Sprite[] sprites;

	// Use this for initialization
	void Start () {

		if(Application.loadedLevelName.Contains("1")) {
			
			transform.GetComponent<SpriteRenderer>().sprite = sprites[0];
			
		}else if(Application.loadedLevelName.Contains("2")) {
			
			transform.GetComponent<SpriteRenderer>().sprite = sprites[1];
			
		}else if(Application.loadedLevelName.Contains("3")) {
			
			transform.GetComponent<SpriteRenderer>().sprite = sprites[2];
			
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
