/*
 * Sets up the level-select screen from PlayerPrefs. The last digit of LevelToPlay is the current
 * level index. Slots below it show their Night and Day icons, flag and medals, and the current
 * slot plays its flag. A stored GameOver of "true" turns on both play buttons in each slot the
 * loop visits.
 */
using UnityEngine;

public class LevelMenu : MonoBehaviour {

	public Transform flag;
	bool gameOver;

	// Use this for initialization
	void Start () {
		
		string gameOverString = PlayerPrefs.GetString("GameOver","false");
		if(gameOverString == "true"){
			gameOver = true;
		}

		print(gameOver);
		
		string level = PlayerPrefs.GetString("LevelToPlay","Night1");
		// Only the final character is parsed, so "Night1" and "Day3" give 1 and 3.
		int index = int.Parse(level[level.Length - 1].ToString());

		// Visits slots 1 to 3 and stops at the current one.
		for(int i = 1; i < 4; i++){

			if(gameOver){
				transform.FindChild(i.ToString()).FindChild("Night").FindChild("play_Button").gameObject.SetActive(true);
				transform.FindChild(i.ToString()).FindChild("Day").FindChild("play_Button").gameObject.SetActive(true);
			}


			if(i < index){
				transform.FindChild(i.ToString()).FindChild("Night").renderer.enabled = true;
				transform.FindChild(i.ToString()).FindChild("Day").renderer.enabled = true;
				transform.FindChild(i.ToString()).FindChild("flag").renderer.enabled = true;

				PrintMedal("Day",i);
				PrintMedal("Night",i);

			}else if(i == index){

				if(i < 4){
					// flag
					transform.FindChild(i.ToString()).FindChild("flag").SendMessage("Play");
					transform.FindChild(i.ToString()).FindChild("flag").renderer.enabled = true;
				}

				// For a Day level, the same slot's Night icon and medals are shown as well.
				if(level.Contains("Day") && i < 4){
					transform.FindChild(i.ToString()).FindChild("Night").renderer.enabled = true;
					PrintMedal("Night",i);
				}

				break;
			}else{
				// error

				level = "Night1";
				PlayerPrefs.SetString("LevelToPlay",level);
				print(i);

				transform.FindChild("1").FindChild("flag").SendMessage("Play");
			}
		}
	
	}

	/// <summary>
	/// Shows medal children 1 up to the stored count under the named icon. A stored 2 for
	/// "Day3_Medal" turns on Day/1 and Day/2 in slot 3, and 0 shows none.
	/// </summary>
	void PrintMedal(string name, int index){

		int medal = PlayerPrefs.GetInt(name + index.ToString() + "_Medal",0);

		for(int i = 1; i < medal + 1; i++){

			transform.FindChild(index.ToString()).FindChild(name).FindChild(i.ToString()).renderer.enabled = true;

		}
	}
}
