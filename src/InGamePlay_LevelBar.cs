/*
 * Tracks the player's upward progress through a level. Start finds the tagged player and works out
 * two ratios, so it must run before Update. Each frame the player's local y is mapped onto a
 * cursor between the bar's pos1 and pos2 children, and the same progress, scaled to secondMetraj,
 * appears as a metre readout. EndLevel is sent once the player passes player_secondPos. A survival
 * timer re-invokes itself every second, is saved to and restored from PlayerPrefs under the scene
 * name plus "_Time", and is cancelled on end, win or lose.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGamePlay_LevelBar : MonoBehaviour {

	public float player_firstPos;
	public float player_secondPos = 100;	// end level

	public Transform timer;

	// bare metraj
	public float secondMetraj = 1000;

	Transform player;
	public Transform cursor;

	float levelBar_firstPos;
	float levelBar_secondpos;
	float levelBar_deltaPos;

	float player_deltaPos;
	float metraj;

	// mizan_fasele
	float zarib_distance;

	// mizan_metraj
	float zarib_metraj;


	// metraj
	public Transform metraj_text;

	public int surviveTime;
	public int time;

	bool endLevel;

	float pos;
	int positionIndex = 1;

	// Use this for initialization
	void Awake () {
	
	}

	void Start () {

		player = GameObject.FindWithTag("Player").transform;

		levelBar_firstPos = transform.FindChild("pos1").localPosition.x;
		levelBar_secondpos = transform.FindChild("pos2").localPosition.x;

		levelBar_deltaPos = levelBar_secondpos - levelBar_firstPos;
		
		player_deltaPos = player_secondPos - player_firstPos;

		// Player units per bar unit. A player range of 0 to 100 over a bar from -2 to 2 gives 25,
		// so a player at y 50 puts the cursor at 50 / 25 - 2 = 0, the middle of the bar.
		zarib_distance = player_deltaPos / levelBar_deltaPos;
		// Metres per player unit. With the defaults this is 1000 / 100 = 10, so a player 12.5
		// units up shows "125.00 m".
		zarib_metraj = secondMetraj / player_deltaPos;
	}

	
	// Update is called once per frame
	void Update () {

		float playerY = player.localPosition.y;

		var cursorPos = cursor.localPosition;
		cursorPos.x = ((playerY - player_firstPos) / (zarib_distance)) + levelBar_firstPos;
		cursor.localPosition = cursorPos;
		
		// metraj
		metraj = (playerY - player_firstPos) * (zarib_metraj);
		metraj_text.GetComponent<Text>().text = metraj.ToString("f2") + " m";
		
		// endLevel makes sure both EndLevel messages go out only once.
		if(player.position.y > player_secondPos  && !endLevel){
			// end level
			endLevel = true;
			player.SendMessage("EndLevel", true, SendMessageOptions.DontRequireReceiver);
			Camera.main.transform.SendMessage("EndLevel",true);
		}

		if(Application.loadedLevelName.Contains("Day")){
			
			// In Day scenes positionIndex goes up by one each time the player passes another
			// quarter of the range, at most once per frame.
			pos = player_deltaPos / 4.0f;
			if(playerY - player_firstPos > pos * positionIndex){
				positionIndex++;
			}
		}
	}

	void StartTimer(){
	
		surviveTime++;

		// Shown as minutes:seconds, e.g. 125 gives 02:05.
		int min = (surviveTime / 60);
		int sec = surviveTime % 60;

		string minText = min.ToString();
		string secText = sec.ToString();

		if(min < 10){
			minText = "0" + minText;
		}

		if(sec < 10){
			secText = "0" + secText;
		}

		if(min < 60 && sec < 60){
			// time
			timer.GetComponent<Text>().text = minText + ":" + secText;
		}

		// Reschedules itself every second until an end, win or lose handler cancels it.
		Invoke("StartTimer",1.0f);

	}

	void OnCheckPoint(){
		
		//time
		surviveTime = PlayerPrefs.GetInt(Application.loadedLevelName + "_Time",0);
		// StartTimer increments before it displays, so the decrement makes it show the saved value
		// unchanged.
		surviveTime --;

		StartTimer();

	}

	void OnSetPoint(){
		// time
		PlayerPrefs.SetInt(Application.loadedLevelName + "_Time", surviveTime);
	}

	void OnResetPoint(){
		PlayerPrefs.SetInt(Application.loadedLevelName + "_Time", 0);

	}

	void OnEndLevel(){

		// time
		CancelInvoke("StartTimer");
		
	}

	void OnWinLevel(){
		CancelInvoke("StartTimer");
	}

	void OnLoseLevel(){
		CancelInvoke("StartTimer");
	}
}
