/*
 * Shows an mm:ss countdown on its first child's text. It starts one second below the value passed
 * to StartTimer and ticks every second until CancelTimer is called.
 */
using UnityEngine;

public class Dynamite_MetrLine_Timer : MonoBehaviour {
	public int time=180;
	int min;
	int sec;
	int hTimer;

	void Start () {
	}

	void StartTimer (int a) {
		hTimer=a;
		ShowTimer ();
	}
	
	void ShowTimer () {
		hTimer--;
		EditTime (hTimer);
		// Reschedules itself even after zero. EditTime then ignores negative values, so the label
		// stays at 00:00.
		Invoke ("ShowTimer" , 1);
	}

	void EditTime ( int t) {
		if (t < 0){
			return;
		}

		min = t / 60;
		sec = t % 60;

		// Pads each part to two digits. For example, 125 seconds gives a minute of 2, a second of
		// 5, and "02:05".
		if (min < 10 && sec < 10) {
			transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "0" + min.ToString () + ":0" + sec.ToString ();
		} else if (min < 10) {
			transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "0" + min.ToString () + ":" + sec.ToString ();
		} else if (sec < 10) {
			transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = min.ToString () + ":0" + sec.ToString ();
		} else transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = min.ToString () + ":" + sec.ToString ();
		
		
	}
	void CancelTimer () {
		CancelInvoke ("ShowTimer");
	}
}
