/*
 * Controls one AudioSource's volume from a saved on/off setting and, when a target is set, from
 * the target's distance. It also reacts to the game's messages for pause, resume, win, loss, alert
 * and breaking.
 */
using UnityEngine;

public class Volume : MonoBehaviour {
	public string soundKind = "SFX";
	public Transform target;
	public float volume = 1;
	public float dist = 5;
	public bool destroyOnAlert ;
	public bool destroyOnEndLevel = true ;
	
	public bool checkOnUpdate ;
	public bool player ;
	public bool pitch ;
	public bool playOnWinLevel = false ;
	
	
	private bool onPause = false ;
	public bool justForDay = false ;
	public bool justForNight = false ;

	void Awake(){
		string levelName = Application.loadedLevelName;
		// Removes objects meant only for Day levels or only for Night levels when the loaded level
		// name does not match.
		if(levelName.Contains("Day") && justForNight){
			Destroy(gameObject);
		}else if(levelName.Contains("Night") && justForDay){
			Destroy(gameObject);
		}	
	
		if(player) { target = GameObject.FindWithTag("Player").transform ; }
	
		if(audio){
			string sfxOre = PlayerPrefs.GetString(soundKind+"Volume","on");
			// Values other than "on" or "off" leave the volume as the AudioSource already has it.
			if(sfxOre == "on") { 
				audio.volume = volume ; 
			}else if(sfxOre == "off") { 
				audio.volume = 0 ;
			}
		}
		
		Invoke("CheckPlayerPosition",0.2f);
	}
	
	
	void  Update (){
		// While paused, returning here keeps the distance code from overwriting the zero volume
		// set by OnPause.
		if(!audio || onPause) return ;
		if(checkOnUpdate){
			string sfxOre = PlayerPrefs.GetString(soundKind+"Volume","on");
			if(sfxOre == "on") { audio.volume = volume ; 
			}else if(sfxOre == "off") { audio.volume = 0 ; }
		}
		
		if(target && volume>0) {
			// Vector2.Distance ignores z, so only the x/y gap counts.
			float d = Vector2.Distance(target.position,transform.position);
			d = Mathf.Abs(d);
			if( d < dist ){
				float unit = 1/dist ;
				float d2 = dist - d ;
				// Volume falls off linearly: with dist 5, d 2 and volume 1, d2 is 3 and the volume
				// is 0.6; when pitch is set, pitch becomes 1.6.
				audio.volume = volume * d2 * unit ;
				if(!audio.isPlaying) { audio.Play() ; }
				if(pitch) { audio.pitch = 1+(d2*unit) ; }
			}else { 
				audio.Stop() ; 
			}
		}
	}
	
	void OnBroken(){
		Destroy(this);
	}
	
	void FinishPosition(){
		if(audio){
			audio.Stop();
		}
		Destroy(this);
	}
	
	void OnAlert(bool b){
		if(audio && destroyOnAlert && b ){
			if(audio.isPlaying) Destroy(gameObject);
		}
	}
	
	void OnLoseLevel(){
		if(audio){
			audio.volume = 0 ;
			target = null ;
		}
	}
	
	void OnWinLevel(){
		if(destroyOnEndLevel && audio){
			audio.volume = 0 ;
			target = null ;
		}
		// With playOnWinLevel set, the method returns here and the later block does not run.
		if(playOnWinLevel) return ;
		if(audio){
			audio.volume = 0 ;
			target = null ;
		}
	}
	
	void OnPause(){
		if(audio){
			onPause = true ;
			audio.volume = 0 ;
		}
	}
	
	void OnResume(){
		if(audio){
			onPause = false ;
			audio.volume = volume ;
			// The saved "off" setting takes priority over the restored volume.
			if(PlayerPrefs.GetString(soundKind+"Volume","on") == "off") { audio.volume = 0 ; }
		}
	}
	
	private void CheckPlayerPosition(){
		if(player){
			// Destroys the sound once the player is already above this object.
			if(target.position.y > transform.position.y) { Destroy(gameObject); }
		}
	}
}
