/*
 * A checkpoint that fires once, when the object tagged Player rises above it. Start schedules
 * EnableToCheck after 1.2 seconds. At that point a checkpoint within 2 units of the player is
 * destroyed, while one still above the player resets its mission flag to "false" and starts
 * checking. When crossed, it broadcasts OnSetPoint, records the mission for matching Day or Night
 * levels, plays the camera's setPoint child animation and destroys itself.
 */
using UnityEngine;

public class SetPoint : MonoBehaviour {

    public AudioClip audio_fullBullet;

    Transform player;
    bool enableTocheck;
    public bool inMissionForNight;
    public bool inMissionForDay;
    bool ejraShod;

	// Use this for initialization
	void Start () {
        player = GameObject.FindWithTag("Player").transform;
        Invoke("EnableToCheck", 1.2f);
    }
	
	// Update is called once per frame
	void Update () {

        if (!enableTocheck) return;

        // ejraShod keeps the crossing logic from running a second time before the Destroy at the
        // end takes effect.
        if (ejraShod)
            return;

        if (player.position.y > transform.position.y)
        {
            ejraShod = true;

            string levelName = Application.loadedLevelName;

            if(levelName.Contains("Day") && inMissionForNight)
                GameObject.FindWithTag("DynamiteTimes").SendMessage("CancelTimers");

            GameObject[] gameObjects = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));
            for (var i = 0; i < gameObjects.Length; i++)
            {
                // Every active GameObject receives this transform; objects without an OnSetPoint
                // method are skipped silently.
                gameObjects[i].SendMessage("OnSetPoint", transform, SendMessageOptions.DontRequireReceiver);
            }

            if (levelName.Contains("Night") && inMissionForNight)
            {
                SaveMission();
            }

            if (levelName.Contains("Day") && inMissionForDay)
            {
                SaveMission();
            }


            Camera.main.transform.FindChild("setPoint").gameObject.SetActive(true);
            Camera.main.transform.FindChild("setPoint").animation.Play();

            Destroy(gameObject);
        }


    }

    void EnableToCheck()
    {
        // The cast truncates toward zero before Abs. Example: a gap of -1.9 becomes -1, then 1, so
        // it counts as too close.
        int gap = (int)(player.position.y - transform.position.y);
        gap = Mathf.Abs(gap);
        
        if (gap < 2)
        { 
            print(transform.name);
            print(gap);
            Destroy(gameObject);
        }
        else
        {
            // A checkpoint that is already below the player at this point neither resets its flag
            // nor starts checking, so it stays inert.
            if (player.position.y < transform.position.y)
            {
                PlayerPrefs.SetString(Application.loadedLevelName + "_Mission_" + transform.name, "false");
                enableTocheck = true;
            }
        }
    }

    void SaveMission()
    {    
        // The crossing counter uses the key level_name, which is separate from the
        // level_Mission_name flag set below.
        int score = PlayerPrefs.GetInt(Application.loadedLevelName + "_" + transform.name, 0);
        score = score + 1;
        PlayerPrefs.SetInt(Application.loadedLevelName + "_" + transform.name, score);

        Transform t = GameObject.FindWithTag("MissionComplete").transform.GetChild(0);

        PlayerPrefs.SetString(Application.loadedLevelName + "_Mission_" + transform.name, "true");
        t.gameObject.SetActive(true);
    }

    void OnResetPoint()
    {
        PlayerPrefs.SetString(Application.loadedLevelName + "_Mission_" + transform.name, "false");
    }

}
