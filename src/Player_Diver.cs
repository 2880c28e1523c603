/*
 * Ends the diver's life and keeps a per-level checkpoint position in PlayerPrefs. Lose disables
 * every sibling component through the EnablePlayer message and plays the death clip, animation and
 * particles. One second later, Lose1 tells every GameObject about the loss, bumps the level's lose
 * counter and shows the camera's "lose" child. OnSetPoint, OnCheckPoint and OnResetPoint write,
 * read and clear the "x#y" position under the key levelName_PlayerPosition.
 */
using UnityEngine;

public class Player_Diver : MonoBehaviour 
{

    public AudioClip audio_die , levelEnd;
    public GameObject particle_onDie;
    bool endLevel;
    bool enablePlayer = true;
    int blinkIndex;
    bool onAlert; 
	void Awake ()
	{
        // Reparenting the "UI" child to the main camera makes it follow the camera instead of the
        // diver's movement and rotation.
        transform.FindChild("UI").SetParent(Camera.main.transform);
        
	}

	void Start () 
    {
        audio.clip = levelEnd;
        audio.Play();
        
	}

    void Update()
    {
        if (!enablePlayer)
            return;

        
    }


    void Lose()
    {
        // Once the player is disabled, a second Lose (for example from oxygen and health both
        // running out) returns here, so the death sequence runs at most once while disabled.
        if (!enablePlayer)
            return;

        // SendMessage reaches every component on this GameObject that has an EnablePlayer method,
        // so movement, weapons, triggers and UI all stop together.
        SendMessage("EnablePlayer", false);
        EnablePlayer(false);
        audio.Stop();
        audio.clip = audio_die;
        audio.Play();
        animation.Play("Player_Diver_Die");
        if (particle_onDie)
            Instantiate(particle_onDie, transform.position, transform.rotation);
        
        // Lose1 runs one second later, after the death clip and animation have started.
        Invoke("Lose1", 1f);

    }


    void EnablePlayer(bool b)
    {


        enablePlayer = b;
    
    }


    void OnPopUp()
    {

        SendMessage("EnablePlayer", false);

    }
    void OnEndPopUp()
    {
        


        SendMessage("EnablePlayer", true);

    }


    void OnCheckPoint()
    {
        // With no saved key, GetString returns an empty string, so the "#" check fails and the
        // position is left alone.
        string pos =  PlayerPrefs.GetString(Application.loadedLevelName + "_PlayerPosition");


        if (pos.Contains("#"))
        {
            string[] coordinates = pos.Split('#');
            float x = float.Parse(coordinates[0]);
            float y = float.Parse(coordinates[1]);

            // The "0#0" written by OnResetPoint is skipped here, and so is any point where either
            // coordinate is exactly 0.
            if (x != 0 && y != 0)
                transform.position = new Vector3(x, y, transform.position.z);
        
        }
    
    }

    void OnSetPoint(Transform t)
    {
        // If the camera's transform is passed in, the diver's own position is stored instead.
        if (t == Camera.main.transform)
            t = transform;

        // Example: a position of (3.5, -2) is stored as "3.5#-2".
        PlayerPrefs.SetString(Application.loadedLevelName + "_PlayerPosition",
        t.position.x + "#" + t.position.y);
    
    
    }


    void OnResetPoint()
    {

        PlayerPrefs.SetInt(Application.loadedLevelName + "_LoseCount", 0);
        PlayerPrefs.SetString(Application.loadedLevelName + "_PlayerPosition", "0#0");
    
    }

    void Lose1()
    {

        foreach (GameObject g in FindObjectsOfType(typeof(GameObject)))
        {

            // DontRequireReceiver lets objects without an OnLoseLevel method ignore the broadcast
            // silently.
            g.SendMessage("OnLoseLevel", transform, SendMessageOptions.DontRequireReceiver);
        
        }
        int loseCount = PlayerPrefs.GetInt(Application.loadedLevelName + "_LoseCount", 0);
        loseCount++;

        PlayerPrefs.SetInt(Application.loadedLevelName + "_LoseCount", loseCount);

        Camera.main.transform.FindChild("lose").gameObject.SetActive(true);

    
    }



    void OnAlert(bool b)
    {

        
    
    }
}
