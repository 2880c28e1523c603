/*
 * Keeps a level section's children inactive until the player is within 25 units, then activates
 * them once. The section is destroyed once the player is more than 25 units away and above it. If
 * the BackGround child starts with a sprite, that sprite is replaced by a Night or Day sea sprite
 * from Resources, chosen by the scene name.
 */
using UnityEngine;

public class Level_Appear : MonoBehaviour {

	Transform player;
	float dist;
	Sprite sp;

	Transform bg;

	bool onStartShow;

	bool enable;
	bool isEnable;

	// Use this for initialization
	void Start () {
	
		player = GameObject.FindWithTag("Player").transform;
		
		bg = transform.FindChild("BackGround");

		for(int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(false);	
		}
		
		if(bg.GetComponent<SpriteRenderer>().sprite){

			GetSprite();

		}

		// Update does nothing until this is set.
		enable = true;

	}

	void Enable(){
		enable = true;
	}

	// Update is called once per frame
	void Update () {

		if(!enable){
			return;
		}

		dist = Vector3.Distance(transform.position,player.position);

		if(dist > 25.0f){

			if(player.position.y > transform.position.y){

				Destroy(gameObject);

			}

		}

		// active
		if(dist <= 25.0f && !isEnable){
			isEnable = true;
			for(int i = 0; i < transform.childCount; i++) {
				transform.GetChild(i).gameObject.SetActive(true);
			}
		}
	}

	void GetSprite(){

		string spriteName = string.Empty;
		
		if(Application.loadedLevelName.Contains("Night")){
			spriteName = "Night_Sea";
		}else if(Application.loadedLevelName.Contains("Day")){
			spriteName = "Day_Sea";
		}
		
		bg.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(spriteName);
	}
}
