/*
 * Holds the countdown lengths for a sequence of dynamites, with child timers named aim1, aim2 and
 * so on. NextDynamite advances a 1-based index, sends that time to the Dynamite_Timer object, and
 * starts the matching aim child. OnSetPoint saves each child's remaining seconds, and OnCheckPoint
 * reloads them and restarts from the saved index.
 */
using UnityEngine;

public class Dynamite_Times : MonoBehaviour {

	int dynamiteIndex;
	public int[] times ;
	void Start () {

	}
	void NextDynamite () {
		dynamiteIndex++;
		print (dynamiteIndex);
		// The index is 1-based, so it is valid up to times.Length. For example, with three times,
		// an index of 4 sends ChangeTime with 0 instead.
		if (dynamiteIndex < times.Length+1) {
			GameObject.FindWithTag("Dynamite_Timer").SendMessage("ChangeTime" , times[dynamiteIndex - 1] );
			transform.FindChild("aim" + dynamiteIndex).SendMessage("StartTimer" , times[dynamiteIndex - 1]);
		} else {
			GameObject.FindWithTag("Dynamite_Timer").SendMessage("ChangeTime" , 0, SendMessageOptions.RequireReceiver);
		}
		PlayerPrefs.SetInt(Application.loadedLevelName+"_dynamiteIndex",dynamiteIndex);
	}
	void SetTimes () {
		// Expects children named aim1 to aimN, with times holding at least childCount entries.
		for(int i=1; i<transform.childCount+1 ; i++){
			Transform tr=transform.FindChild("aim"+i);
			tr.SendMessage("EditTime",times[i-1]);
		}
		NextDynamite();
	}
	bool canceled ;
	void CancelTimers () {
		BroadcastMessage("CancelTimer");
		canceled=true;
	}
	void OnSetPoint () {
		for(int i=1; i<transform.childCount+1 ; i++){
			Transform tr=transform.FindChild("aim"+i);
			string text=tr.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text;
			// Parses the shown "mm:ss" back into seconds. For example, "02:05" is saved as 125.
			string[] parts=text.Split(':');
			int min=int.Parse(parts[0]);
			int sec=int.Parse(parts[1]);
			int tSec=min*60+sec;
			PlayerPrefs.SetInt(Application.loadedLevelName+"_aim"+i,tSec);
		}
		// If a placed dynamite cancelled the timers, saving the point also moves on to the next
		// dynamite.
		if(canceled)NextDynamite();
		canceled=false;
	}
	
	void OnResetPoint () {
		PlayerPrefs.SetInt(Application.loadedLevelName+"_dynamiteIndex",1);
		for(int i=1; i<transform.childCount+1 ; i++){
			// -1 marks an aim as unsaved, so OnCheckPoint keeps its default from times.
			PlayerPrefs.SetInt(Application.loadedLevelName+"_aim"+i,-1);
		}
	}
	
	
	void OnCheckPoint () {
		dynamiteIndex=PlayerPrefs.GetInt(Application.loadedLevelName+"_dynamiteIndex",1);
		// Decremented because SetTimes ends with NextDynamite, which increments it back to the
		// saved value.
		dynamiteIndex--;
		for(int i=1; i<transform.childCount+1 ; i++){
			int savedTime=PlayerPrefs.GetInt(Application.loadedLevelName+"_aim"+i,times[i-1]);
			if(savedTime!=-1)
				times[i-1]=savedTime;
		}
		SetTimes();
	}
	
	void OnAlert ( bool b) {
	
	}
	
}
