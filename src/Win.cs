/*
 * Builds the level-complete results. OnPopUp runs once: it asks the Player for health and score,
 * sends OnWinLevel to every GameObject, and schedules CalcTimes and then CalcScore. CalcTimes
 * shows the survive time and best time, and CalcScore adds up the final score and saves it along
 * with the medal count. Update plays the medal animation once, after the panel has reached local
 * position zero.
 */
using UnityEngine;

public class Win : MonoBehaviour {
	public Transform score ,  time_sec , time_min;
	public Transform bestTime_sec , bestTime_min ;	
	
	public Transform metrLine ;
	public Transform medals ;
	
	/// <summary>
	/// medalCount starts at 3 and goes down for each failed condition; medalCounter tracks how many
	/// medals have been played.
	/// </summary>
	private int medalCount = 3 , medalCounter = 0 ;
	
	private int health ;
	private bool isChecked = false ;
	private bool enableMedal = false ;
	private int levelScore ; 
	private int timeSurvive ;
	private int bestTime ;
	private int targetTime ;
	
	void OnPopUp(){
		// Guards against repeated popups, which would send the win messages and add the score a
		// second time.
		if( isChecked ) return ;
		isChecked = true ;
		
		GameObject.FindWithTag("Player").SendMessage( "GetHealth" );
		GameObject.FindWithTag("Player").SendMessage( "GetLevelScore" );
		
		float surviveTimeSaved = EncryptedPlayerPrefs.GetFloat(Application.loadedLevelName+"_Time");
		// Adds the time saved for this level to the time since the level loaded.
		timeSurvive = (int)(Time.timeSinceLevelLoad +  surviveTimeSaved  );
		
		foreach (GameObject go in FindObjectsOfType(typeof(GameObject))) {
		    go.SendMessage("OnWinLevel",SendMessageOptions.DontRequireReceiver);
		}
		
		string dynamiteTimer = PlayerPrefs.GetString(  Application.loadedLevelName+"_dynamiteTimer"  , "true" ) ;
		// Loses one medal when the level's dynamite timer setting is "false".
		if(dynamiteTimer == "false" ) { medalCount-- ; }
		
		// CalcTimes is scheduled slightly earlier because CalcScore relies on the timeSurvive and
		// targetTime values it sets.
		Invoke("CalcTimes" , (0.02f) * Time.timeScale ) ;
		Invoke("CalcScore" , (0.021f) * Time.timeScale ) ;
	}
	
	void Update(){
		if(transform.localPosition == Vector3.zero && !enableMedal ){
			enableMedal = true ;
			CalcMedal ();
		}
		
		if(Input.GetKeyDown("c")){
		}
	}
	
	void CalcMedal(){
		medalCounter ++ ;
		
		// Each call moves on to the next medal child, named "1", "2" and so on, and plays it only
		// while the counter is within the medals earned.
		if(medalCount>=medalCounter){
			medals.FindChild( medalCounter.ToString() ).SendMessage("SetSpeed");
			medals.FindChild( medalCounter.ToString() ).animation.Play();
		}
	}
	
	void EndCheckMission(bool b){
		if(!b){
			medalCount--;
		}
	}
	
	void OnResetPoint(){
		EncryptedPlayerPrefs.SetInt( Application.loadedLevelName+"_score" , 0 );
		EncryptedPlayerPrefs.SetInt( Application.loadedLevelName+"_hscore" , 0 );
		PlayerPrefs.SetInt( Application.loadedLevelName+"_Medal" , 0 );
	}
	
	
	void CalcScore(){
		print( "LevelScore="+levelScore );
		// Turns targetTime into the seconds left under the target time; only a positive remainder
		// earns a bonus, which is worth three times as much on Night levels.
		targetTime = targetTime-timeSurvive ;
		if(targetTime>0){
			if(Application.loadedLevelName.Contains("Day")){
				levelScore += targetTime ;
				print( "Time="+targetTime.ToString() );
			}else if(Application.loadedLevelName.Contains("Night")){
				levelScore += targetTime * 3 ;
				print( "Time="+(targetTime*3).ToString() );
			}
		}

		levelScore += health ;
		print( "health="+health.ToString() );
		
		// Example: Night level with 20 seconds left gives 60, health 80 adds 80, 3 medals add
		// 1500, and 12 losses are clamped to 10, taking away 2000.
		levelScore += medalCount * 500 ;
		print ( "Medal="+ (medalCount*500).ToString() );
		
		
		int loseCount = PlayerPrefs.GetInt(Application.loadedLevelName+"_LoseCount" , 0 );
		loseCount = Mathf.Clamp(loseCount,0,10);
		levelScore -= loseCount * 200;
		print( "LoseCount="+(loseCount*200).ToString() );
		
		score.SendMessage("PrintNumber",levelScore);
		PlayerPrefs.SetInt(Application.loadedLevelName+"_Medal",medalCount);
		transform.Find("/Transition").SendMessage("SaveNextLevelName");
		
		EncryptedPlayerPrefs.SetInt( Application.loadedLevelName+"_score" , levelScore );
	}
	
	void CalcTimes () {
		timeSurvive = metrLine.GetComponent<InGamePlay_LevelBar>().surviveTime;
		targetTime = metrLine.GetComponent<InGamePlay_LevelBar>().time;
		
		// If no best time is saved, the target time is used; a saved 0 is replaced by this run's
		// time.
		bestTime = PlayerPrefs.GetInt(Application.loadedLevelName+"_BestTime" , targetTime );
		
		if(bestTime == 0) bestTime = timeSurvive ;
		
		
		// For example, 135 seconds shows as 2 minutes and 15 seconds.
		int min = timeSurvive / 60 ;
		int sec = timeSurvive % 60 ;
		
		time_sec.SendMessage("PrintNumber",sec);
		time_min.SendMessage("PrintNumber",min);
		
		// A lower time counts as better, so only a faster run is saved.
		if(timeSurvive<bestTime){
			PlayerPrefs.SetInt(Application.loadedLevelName+"_BestTime",timeSurvive);
			bestTime = timeSurvive ;
		}
		
		min = bestTime / 60 ;
		sec = bestTime % 60 ;
		
		bestTime_sec.SendMessage("PrintNumber",sec);
		bestTime_min.SendMessage("PrintNumber",min);
	}

	void GetHealth(float h){
		health = (int)h;
	}
	
	void GetLevelScore(int s){
		// Adds to the score instead of replacing it, so points given before OnPopUp are kept.
		levelScore += s ;
	}

}
