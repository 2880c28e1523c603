/*
 * Controls a breakable enemy's look and its mission records. Sprites are chosen by whether the
 * level name contains "Day" or "Night". OnBroken, the message HealthBar sends when health runs
 * out, swaps in the broken sprites, particle and sound, stores mission progress in PlayerPrefs and
 * notifies other components and the player. Enemies marked justForDay are disarmed on night
 * levels. A check 0.1 s after Awake removes enemies that are not above the player.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

    public bool invisible_onBroken;
    public bool inMission;
    public bool justForDay;
    public Sprite onDay;
    public Sprite onNight;
    public Sprite onBroken_Day;
    public Sprite onBroken_Night;
    public GameObject particle_onBroken;
    public AudioClip audio_OnBroken;

	Transform player;
	string levelName;
	bool onAlert;

	Transform centerObject;
    void Awake()
    {
		player = GameObject.FindWithTag("Player").transform;
		levelName = Application.loadedLevelName;
		Invoke("CheckStatus",0.1f);
		if(justForDay){
			// Passes the flag to the other components on this object, such as Enemy_Trigger and
			// HealthBar.
			SendMessage("JustForDay",true);
		}
    }
	void Start () {
		if(levelName.Contains("Day") && onDay){
			GetComponent<SpriteRenderer>().sprite = onDay;
		}else if(levelName.Contains("Night") && onNight)
		{
			GetComponent<SpriteRenderer>().sprite = onNight;
		}
		if(transform.FindChild("centerPos")){
			centerObject = transform.FindChild("centerPos");
		}else{
			centerObject = transform;
		}

		// On night levels a day-only enemy loses its tag and its collider, so it can't be hit or
		// broken.
		if(justForDay && levelName.Contains("Night")){
			tag = "Untagged";
			Destroy(collider2D);
		}
	}

    private void Update()
    {
		if(justForDay && levelName.Contains("Night")){
			return;
		}
    }

    void OnBroken()
    {
		if(justForDay && levelName.Contains("Night")){
			return;
		}
        // when Enemy_broken 
		if(tag=="Untagged"){
			return;
		}
		if(inMission){
			// A mission enemy completes its mission when it breaks on a level of its kind:
			// day-only enemies on levels whose name contains "Day", other enemies on levels whose
			// name doesn't; the counter key is the level name plus the object name.
			if((!justForDay && !Application.loadedLevelName.Contains("Day")) || (justForDay && Application.loadedLevelName.Contains("Day"))){
				inMission=false;
				Camera.main.transform.SendMessage("Lock_Camera",false);
				int score = PlayerPrefs.GetInt(Application.loadedLevelName+"_"+transform.name,0);
				score++;
				PlayerPrefs.SetInt(Application.loadedLevelName+"_"+transform.name,score);
				PlayerPrefs.SetString(Application.loadedLevelName+"_Mission_"+transform.name,"true");

				Transform mission_Complete = GameObject.FindWithTag("MissionComplete").transform.GetChild(0);
				mission_Complete.gameObject.SetActive(true);
			}
		}
		GameObject p=null;
		if (particle_onBroken)
        {
			p = (GameObject)Instantiate(particle_onBroken, centerObject.position, transform.rotation);
			p.transform.SetParent(transform);
        }
		if(audio_OnBroken){
			audio.Stop();
			audio.clip = audio_OnBroken;
			audio.Play();

		}
        if (animation)
        {
            Destroy(animation);
        }
		
		if(levelName.Contains("Day") && onBroken_Day){
			GetComponent<SpriteRenderer>().sprite = onBroken_Day;
		}else if(levelName.Contains("Night") && onBroken_Night)
		{
			GetComponent<SpriteRenderer>().sprite = onBroken_Night;
		}
		if(invisible_onBroken){
			renderer.enabled = false;
		}
        tag = "Untagged";
        Destroy(collider2D);		
        CancelInvoke("Shoot");
        SendMessage("TrigScore", SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("OnBroken", SendMessageOptions.DontRequireReceiver);
        player.SendMessage("EnemyKill",name, SendMessageOptions.DontRequireReceiver);
    }
	void CheckStatus(){
		// An enemy below or level with the player is removed 0.1 s in, and counts as done if it
		// was a mission target; an enemy above the player has its mission flag set to "false".
		if(player.position.y<transform.position.y){
			PlayerPrefs.SetString(Application.loadedLevelName+"_Mission_"+transform.name,"false");
		}else{
			if(inMission){
				PlayerPrefs.SetString(Application.loadedLevelName+"_Mission_"+transform.name,"true");
			}
			Camera.main.transform.SendMessage("Lock_Camera",false);
			inMission=false;
			Destroy(gameObject);
		}
	}
}
