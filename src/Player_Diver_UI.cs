/*
 * Keeps oxygen, health and score, and mirrors them into UI Image fill amounts and a score text.
 * While UnderWater(true) holds, oxygen drains by dec_oxygen each frame. Otherwise it refills at
 * half that rate, capped at 1. Empty oxygen or health of 0.01 or less sends Lose.
 * ChangeHealthValue takes its amount from the sender's name. The checkpoint messages save and
 * restore the score through EncryptedPlayerPrefs and refill both bars.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player_Diver_UI : MonoBehaviour 
{

    public Transform oxygen_bar;
    public Transform health_bar;
    public Transform score_text;

    public AudioClip audio_onStrike;

    bool underWater;
    int score;
    float zaribHealth ;


    float orginalHealth , orginalOxygen;

    public  float dec_oxygen = .0001f;
    public float oxygen_value = 1, health = 1;

    bool enablePlayer = true;
	// Use this for initialization
	void Awake()
    {

        orginalHealth = health;
        orginalOxygen = oxygen_value;

        string levelName = Application.loadedLevelName;

        // The "2" test runs first. Example: the default 0.0001 becomes 0.000075 in a level named
        // with "2", and 0.00005 with "3".
        if (levelName.Contains("2"))
            dec_oxygen *= .75f;
        
        else if (levelName.Contains("3"))
            dec_oxygen *= .5f;


    }
    void Start()
    {

        // zaribHealth scales health into a 0–1 fill. Example: an orginalHealth of 4 gives 0.25, so
        // a health of 3 shows 0.75.
        zaribHealth = 1 / orginalHealth;
        health_bar.GetComponent<Image>().fillAmount = health * zaribHealth;
    }
	
	// Update is called once per frame
	void Update()
    {
        if (!enablePlayer)
            return;

        if (underWater)
        {
            // The drain is per frame, so it depends on frame rate. Example: at 0.0001 and 60 fps,
            // a full tank lasts 10000 frames, about 167 s.
            oxygen_value -= dec_oxygen;

            if (oxygen_value < 0)
            {
                oxygen_value = 0;
                SendMessage("Lose");

            }

            oxygen_bar.GetComponent<Image>().fillAmount = oxygen_value;

           
            // Returning here skips the refill below while under water.
            return;
        
        }

        
        oxygen_value += dec_oxygen/2;

        if (oxygen_value > 1)
            oxygen_value = 1;

        oxygen_bar.GetComponent<Image>().fillAmount = oxygen_value;


    
    }


    void ChangeHealthValue(string name)
    {

        string[] parts = name.Split('_');
        // Example: "enemy_bullet_0.1" yields 0.1, parsed with '.' as the decimal point. A name
        // whose last part is not a number throws FormatException.
        float amount = float.Parse(parts[parts.Length - 1], System.Globalization.CultureInfo.InvariantCulture);

        // Names containing bullet, SimKhardar or Min subtract health, and all others, such as
        // bottles, add it. Health is then capped at orginalHealth.
        if (name.Contains("bullet") || name.Contains("SimKhardar") || name.Contains("Min"))
        {
            health -= amount;

            if (audio_onStrike)
            {
                audio.clip = audio_onStrike;
                audio.Play();

            }
        }
        else
            health += amount;

        if (health > orginalHealth)
        {
            health = orginalHealth;
            print(orginalHealth);
        
        }

        if (health <= .01f)
            SendMessage("Lose");
       

        health_bar.GetComponent<Image>().fillAmount = health * zaribHealth;

    }


    void Score(int s)
    {
        score += s;

        score_text.SendMessage("PrintNumber", score);
    }


    void UnderWater(bool b)
    {

        underWater = b;
    }



    void OnSetPoint()
    {

        EncryptedPlayerPrefs.SetInt(Application.loadedLevelName + "_hscore", score);
        // Reaching a set point refills oxygen and health to their starting values.
        oxygen_value = orginalOxygen;
        health = orginalHealth;

        oxygen_bar.GetComponent<Image>().fillAmount = oxygen_value;
        health_bar.GetComponent<Image>().fillAmount = health * zaribHealth;
    
    }

    void OnResetPoint()
    {


        EncryptedPlayerPrefs.SetInt(Application.loadedLevelName + "_score", 0);
        EncryptedPlayerPrefs.SetInt(Application.loadedLevelName + "_hscore", 0);
    }

    void OnCheckPoint()
    {


        

        score = EncryptedPlayerPrefs.GetInt(Application.loadedLevelName + "_hscore", 0);

        // Score(0) refreshes the text without changing the restored score.
        Score(0);


        oxygen_bar.GetComponent<Image>().fillAmount = oxygen_value;

        
        health_bar.GetComponent<Image>().fillAmount = health * zaribHealth;
    }


    void EnablePlayer(bool b)
    {


        enablePlayer = b;
    }
    void GetHealth()
    {

        Camera.main.BroadcastMessage("GetHealth", health);
    }

    void GetLevelScore()
    {


        Camera.main.BroadcastMessage("GetLevelScore", score);
    
    }
}
