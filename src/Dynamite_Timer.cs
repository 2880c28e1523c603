/*
 * Main countdown for the current dynamite. ChangeTime starts it from a given number of seconds,
 * and ShowTimer ticks once a second until it sends Lose to the player. OnPutDynamite stops it and
 * cancels the aim timers. The level's dynamite index, total seconds and timer flag are kept in
 * PlayerPrefs, keyed by the level name.
 */
using UnityEngine;

public class Dynamite_Timer : MonoBehaviour {

	public int time=180;
	Transform player;
	int min;
	int sec;
	int hTimer;
	public Transform inActiveSymbol;
	public Transform dynamiteSymbol;
	public AudioClip lowTime_audio;
	
	
	void Start () {
		player =GameObject.FindWithTag("Player").transform;
		// At a saved index of 4 or more, the label starts at 00:00 instead of its scene text.
		int dyIndex=PlayerPrefs.GetInt(Application.loadedLevelName+"_dynamiteIndex",1);
		if(dyIndex>=4){
			GetComponent<UnityEngine.UI.Text>().text="00:00";
		}
	}

	void ShowTimer () {
		inActiveSymbol.renderer.enabled=false;
		hTimer--;
		// When time runs out, the player loses, the flag is saved as "false", and no further tick
		// is scheduled.
		if (hTimer < 0) {
			player.SendMessage("Lose");
			PlayerPrefs.SetString(Application.loadedLevelName+"_dynamiteTimer","false");
		} else {
			min = hTimer / 60;
			sec = hTimer % 60;
			
			// inActiveSymbol is hidden at every tick and shown again only when both parts are
			// under ten, such as 0:05 or 3:07.
			if (min < 10 && sec < 10) {
				GetComponent<UnityEngine.UI.Text>().text = "0" + min.ToString () + ":0" + sec.ToString ();
				inActiveSymbol.renderer.enabled=true;
			} else if (min < 10) {
				GetComponent<UnityEngine.UI.Text>().text = "0" + min.ToString () + ":" + sec.ToString ();
			} else if (sec < 10) {
				GetComponent<UnityEngine.UI.Text>().text = min.ToString () + ":0" + sec.ToString ();
			} else {
				GetComponent<UnityEngine.UI.Text>().text = min.ToString () + ":" + sec.ToString ();
			}
			// Below 20 seconds, the warning sound loops and the symbol animates. Above that, the
			// animation is stopped.
			if(lowTime_audio && hTimer < 20){
				if(!audio.isPlaying){
					audio.clip=lowTime_audio;
					audio.Play();
				}
				if(!dynamiteSymbol.animation.isPlaying){
					dynamiteSymbol.animation.Play();
				}
					// Pitch rises as time drops. For example, 19 seconds gives 1.05 and 0 seconds
					// gives 2.
					audio.pitch=1+1f/(hTimer+1);
			}else if(dynamiteSymbol.animation.isPlaying){
				dynamiteSymbol.animation.Stop();
			}
			Invoke ("ShowTimer", 1);
		}
	}
	void ChangeTime ( int x ) {
		inActiveSymbol.renderer.enabled=false;
		audio.pitch=1;
		audio.Stop();
		// Cancels any running tick, so starting a new time never leaves two chains running.
		CancelInvoke("ShowTimer");
		GetComponent<UnityEngine.UI.Text>().enabled=true;
		if (x > 0) {
			hTimer=x;
			ShowTimer ();
		} else {
			GetComponent<UnityEngine.UI.Text>().text="00:00";
		}
		// Adds hTimer to the level's running total. When x is zero or less, hTimer keeps whatever
		// value it last held.
		int tTime=PlayerPrefs.GetInt(Application.loadedLevelName+"_dynamiteTimes");
		PlayerPrefs.SetInt(Application.loadedLevelName+"_dynamiteTimes",hTimer+tTime);
	}
	void OnPutDynamite () {
		CancelInvoke("ShowTimer");
		GetComponent<UnityEngine.UI.Text>().text="--:--";
		inActiveSymbol.renderer.enabled=false;
		// Needs an object tagged DynamiteTimes, which receives CancelTimers.
		GameObject.FindWithTag("DynamiteTimes").SendMessage("CancelTimers");
		dynamiteSymbol.animation.Stop();
		audio.Stop();
	}
	void OnLoseLevel () {
	
	}
	void OnResetPoint () {
		// Resetting saves the flag as "true" and the total as zero.
		PlayerPrefs.SetString(Application.loadedLevelName+"_dynamiteTimer","true");
		PlayerPrefs.SetInt(Application.loadedLevelName+"_dynamiteTimes",0);
	}
}
