/*
 * Reads mission flags stored in PlayerPrefs under the scene name, shows a line for each finished
 * mission and tells the win panel whether all of them are finished.
 */
using UnityEngine;

public class Missions : MonoBehaviour {
	
	public string[] missionsName;
	public int[] missonsCount;
	public Transform lines;
	
	bool isChecked;

	void OnPause(){
		
		

		CheckMissions();
	}
	
	void OnWinLevel(){

		// isChecked limits the win check to one run, while each pause checks again.
		if(!isChecked){
			isChecked = true;
			CheckMissions();
		}
		
	}
	
	void CheckMissions(){
		
		print("CheckMissions");
		
		bool isComplete = true;
		
		for(int i = 0; i < missionsName.Length; i++){
			
			string s = PlayerPrefs.GetString(Application.loadedLevelName + "_Mission_@MM@" + missionsName[i],"false");
			
			if(s == "true"){
				// Lines are named from 1, so mission i uses line i + 1.
				lines.FindChild((i + 1).ToString()).GetComponent<UnityEngine.UI.Image>().enabled = true;
			}else{
				isComplete = false;
			}
		}

		transform.parent.FindChild("win").GetChild(0).SendMessage("EndCheckMission",isComplete, SendMessageOptions.DontRequireReceiver);
		
	}
	
	void OnResetPoint(){
		
		for(int i = 0; i < missionsName.Length; i++){
			PlayerPrefs.SetInt(Application.loadedLevelName + "_@MM@" + missionsName[i],0);
		}
	}
}
