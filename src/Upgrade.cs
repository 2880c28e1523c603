/*
 * Sets up the upgrade display for each weapon from the saved level name and game-over flag. Each
 * direct child that has its own children is treated as a weapon with sub-objects named "2" and
 * "3", each holding a "gray" overlay.
 */
using UnityEngine;

public class Upgrade : MonoBehaviour {
	private Transform t2 ;
	private Transform t3 ;
	public string levelName = "Night1";
	// Use this for initialization
	void Start () {
		ShowUpgrades();
	}
	
	private void ShowUpgrades(){
		string lastLevel = PlayerPrefs.GetString("LevelToPlay","Night1");
		string gameOver = PlayerPrefs.GetString("GameOver","false");
		levelName = lastLevel ;
		
		// Uses the last character of the name as the level number, so "Night2" gives 2; the name
		// must end in a digit or int.Parse throws.
		int level = int.Parse( lastLevel[lastLevel.Length-1].ToString() ) ;
		
		for(int wi=0 ; wi<transform.childCount ; wi++){
			Transform Weapon = transform.GetChild(wi);
			if(Weapon.childCount>0){
				if( gameOver == "false" ){
					if( level >= 2 ) Weapon.FindChild("2").FindChild("gray").animation.Play();
					// At level 3, both overlay animations run and the level-2 overlay is then
					// hidden.
					if( level == 3 ) { 
						Weapon.FindChild("3").FindChild("gray").animation.Play();
						Weapon.FindChild("2").FindChild("gray").gameObject.SetActive(false); 
					}
				
				}else{ 
					// After a game over, both overlays are hidden and no animation runs.
					Weapon.FindChild("2").FindChild("gray").gameObject.SetActive(false); 
					Weapon.FindChild("3").FindChild("gray").gameObject.SetActive(false); 
				}
			}
		}
	}
}
