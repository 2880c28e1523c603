/*
 * Turns a hit by a player bullet or bomb into damage: the strike value is read from the end of the
 * projectile's name, the hit sound and particle play, and the value goes out as OnStrike to the
 * components on this object.
 */
using UnityEngine;

public class Enemy_Trigger : MonoBehaviour {

    public GameObject particle_OnStrike;
    public AudioClip audio_OnStrike;


    private string levelName;
	bool justForDay;
    private float zarib;
	Transform centerObject;

	void Start () {
		levelName = Application.loadedLevelName;
		if(transform.FindChild("centerPos")){
			centerObject = transform.FindChild("centerPos");
		}else{
			centerObject = transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void JustForDay(bool b){
		justForDay = b;
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if(justForDay && levelName.Contains("Night")){
			return;
		}
		if (other.name.Contains("player_bullet") || other.name.Contains("player_bomb"))
        {
            CalcBulletDestruction(other.transform.name);
        }
	}
    void CalcBulletDestruction(string other)
    {
        string[] parts = other.Split('_');
        // The name must end in an integer after its last underscore, e.g. "player_bullet_25" gives
        // 25; otherwise int.Parse throws.
        int strikeNo = int.Parse(parts[parts.Length - 1]);
        if (audio_OnStrike)
        {
            audio.clip = audio_OnStrike;
            audio.Play();
        }
        if (particle_OnStrike)
        {
			Instantiate(particle_OnStrike, centerObject.position, transform.rotation);
        }
        SendMessage("OnStrike", strikeNo);
    }
}
