/*
 * Resets saved progress when its button is released, then asks its parent pop-up to close. A
 * replay button broadcasts a checkpoint reset for the current level only. Any other button
 * overwrites the per-level keys for every Day and Night level, setting counts to -1 and scores,
 * times and medals to 0.
 */
using UnityEngine;

public class ResetGame : MonoBehaviour {
	
	void Start () {
	
	}
	/// <summary>
	/// A button named with "replay" only clears the current level's checkpoint; any other name
	/// wipes all progress.
	/// </summary>
	void OnClickUp(){
		if(transform.name.Contains("replay")){
			// Sends OnResetPoint to every GameObject in the scene, so each component that has that
			// method clears its own keys for the current level. DontRequireReceiver lets objects
			// without the method ignore the call without an error.
			var gos = (GameObject[])FindObjectsOfType(typeof(GameObject));
			foreach(var go in gos){
				go.SendMessage("OnResetPoint",transform,SendMessageOptions.DontRequireReceiver);
			}
		}else{
			PlayerPrefs.SetString("LevelToPlay","Night1");
			// Covers Day1 to Day9 and Night1 to Night9, with aim slots 1 to 3.
			for(var i = 1 ; i < 10 ; i ++){
				for(var j = 1 ; j < 4 ; j++){
					PlayerPrefs.SetInt("Day" + i + "_aim" + j,-1);
					PlayerPrefs.SetInt("Night" + i + "_aim" + j,-1);
				}
				// GameOver, UserName and TotalScore have no level number in their keys, so each
				// pass of the loop writes the same value again and the end result is a single
				// reset.
				PlayerPrefs.SetString("GameOver","false");
				PlayerPrefs.SetString("Day" + i + "_GameOver","false");
				PlayerPrefs.SetString("Night" + i + "_GameOver","false");
				PlayerPrefs.SetString("UserName",string.Empty);
				PlayerPrefs.SetInt("Day" + i + "_dynamiteIndex",1);
				PlayerPrefs.SetInt("Night" + i + "_dynamiteIndex",1);
				EncryptedPlayerPrefs.SetInt("Day" + i + "_hscore",0);
				EncryptedPlayerPrefs.SetInt("Night" + i + "_hscore",0);
				EncryptedPlayerPrefs.SetInt("Day" + i + "_score",0);
				EncryptedPlayerPrefs.SetInt("Night" + i + "_score",0);
				// -1 is the value Player_Ship_Weapons.OnCheckPoint treats as nothing saved, so the
				// next checkpoint load keeps the scene's starting bomb count.
				PlayerPrefs.SetInt("Day" + i + "_bombCount",-1);
				PlayerPrefs.SetInt("Night" + i + "_bombCount",-1);
				
				PlayerPrefs.SetInt("Night" + i + "_bulletSymbol",-1);
				PlayerPrefs.SetInt("Night" + i + "_bulletCounter",-1);
				
				EncryptedPlayerPrefs.SetInt("Day" + i + "_Time",0);
				EncryptedPlayerPrefs.SetInt("Night" + i + "_Time",0);
				PlayerPrefs.SetInt("Day" + i + "_bulletIndex",-1);
				PlayerPrefs.SetInt("Day" + i + "_specialWeapon",-1);
				PlayerPrefs.SetInt("Day" + i + "_BestTime",0);
				PlayerPrefs.SetInt("Night" + i + "_BestTime",0);
				PlayerPrefs.SetInt("Day" + i + "_LoseCount",0);
				PlayerPrefs.SetInt("Night" + i + "_LoseCount",0);
				PlayerPrefs.SetInt("Day" + i + "_Medal",0);
				PlayerPrefs.SetInt("Night" + i + "_Medal",0);
				PlayerPrefs.SetInt("TotalScore",0);
				PlayerPrefs.SetFloat("Day" + i + "_fuel",1);
				PlayerPrefs.SetFloat("Night" + i + "_oxygen",1);
				PlayerPrefs.SetFloat("Day" + i + "_health",-1);
				PlayerPrefs.SetFloat("Night" + i + "_health",-1);
				
				PlayerPrefs.SetString("Day" + i + "_dynamiteTimer","true");
				PlayerPrefs.SetString("Night" + i + "_dynamiteTimer","true");
				PlayerPrefs.SetInt("Day" + i + "_dynamiteTimes",0);
				PlayerPrefs.SetInt("Night" + i + "_dynamiteTimes",0);
				PlayerPrefs.SetString("Day" + i + "_fireBullet","false");
				PlayerPrefs.SetString("Night" + i + "_PlayerPosition","0#0");
				PlayerPrefs.SetString("Day" + i + "_PlayerPosition","0#0");
			}
		}
		// Expects the parent to have a PopUp-style ClosePopUp receiver, or SendMessage reports an
		// error.
		transform.parent.SendMessage("ClosePopUp");
	}
}
