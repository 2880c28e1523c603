/*
 * Holds the ship's health, fuel and score, updates their UI bars and reacts to changes sent by the
 * other player components. CheckFuel drains fuel by rescheduling itself every 0.02 seconds, sounds
 * the fuel bar's audio below 0.2 and sends Lose when the tank is empty. ChangeHealthValue and
 * ChangeFuelValue read their amount from the last underscore-separated part of a name. OnSetPoint,
 * OnCheckPoint and OnResetPoint save, restore and clear fuel, health and score per level, with
 * score going through EncryptedPlayerPrefs.
 */
using UnityEngine;

public class Player_Ship_UI : MonoBehaviour
{

    public float health = 100;

    public float fuel = 1;
    public float decFuel = 0.0003f;

    public int score = 0;


    public Transform bullet_Count_OnJoyStick;


    public int bulletIndex = 1;


    public Transform fuel_Bar;
    public Transform health_bar;
    public Transform score_text;

    public Transform smoke;
    public Transform shield;

    private bool enablePlayer = true;

    private float orginalHealth;
    private float orginalFuel;

    private float zaribHealth;

    //------------------------------------------------------------------
    void Awake()
    {
        // The inspector's starting values become the reference: the health bar is scaled by
        // orginalHealth, and health is capped at it.
        orginalHealth = health;
        orginalFuel = fuel;
        string levelName = Application.loadedLevelName;
        // "2" is tested before "3", so a name containing both gets the 3/4 rate. The default
        // 0.0003 becomes 0.000225 or 0.00015.
        if (levelName.Contains("2"))
        {
            decFuel *= 3f/4f;
        }
        else if(levelName.Contains("3"))
        {
            decFuel *= 0.5f;
        }
    }

    //------------------------------------------------------------------
    void Start()
    {
        // The "UI" child is moved under the main camera so that it follows the view rather than
        // the ship.
        transform.FindChild("UI").SetParent(Camera.main.transform);
        CheckFuel();

        // With orginalHealth 100 this is 0.01, so health 75 fills the bar to 0.75.
        zaribHealth = 1 / orginalHealth;
        health_bar.GetComponent<UnityEngine.UI.Image>().fillAmount = health * zaribHealth;

        bulletIndex--;
        Check_Bullet_Bar();
    }

    //------------------------------------------------------------------
    void Update()
    {

    }

    //------------------------------------------------------------------
    void Check_Bullet_Bar()
    {

        // This only forwards a BulletIndex message to components on this GameObject.
        SendMessage("BulletIndex");
    }

    // decrease gasoline
    //------------------------------------------------------------------
    void CheckFuel()
    {
        // At the nominal 0.02-second interval, 0.0003 per call is 0.015 per second, so a full tank
        // of 1 lasts about 67 seconds; the reduced rates stretch this to about 89 and 133 seconds.
        fuel -= decFuel;
        if (fuel < 0)
        {
            fuel = 0;
            smoke.gameObject.SetActive(false);
            // The loop keeps running after empty and sends Lose again each cycle; Player_Ship.Lose
            // returns early once the player is disabled.
            SendMessage("Lose");
        }
        else if (fuel < 0.2f)
        {

            if (!fuel_Bar.audio.isPlaying)
            {
                fuel_Bar.audio.Play();
            }
        }
        else
        {
            if (fuel_Bar.audio.isPlaying)
            {
                fuel_Bar.audio.Stop();
            }
        }

        fuel_Bar.GetComponent<UnityEngine.UI.Image>().fillAmount = fuel;

        // Rescheduled unconditionally, so CheckFuel must be started only once, as Start does.
        Invoke("CheckFuel", 0.02f);
    }

    //------------------------------------------------------------------
    void ChangeFuelValue(string name)
    {
        string[] parts = name.Split('_');
        // "fuel_box_0.3" yields "0.3". A name without an underscore parses the whole name and
        // throws if that is not a number.
        float amount = float.Parse(parts[parts.Length - 1], System.Globalization.CultureInfo.InvariantCulture);
        fuel += amount;
        fuel = Mathf.Clamp01(fuel);
    }

    //------------------------------------------------------------------
    void ChangeHealthValue(string name)
    {
        string[] parts = name.Split('_');
        float amount = float.Parse(parts[parts.Length - 1], System.Globalization.CultureInfo.InvariantCulture);


        // The listed damage sources lower health only when unshielded; any other name, such as a
        // health_box, adds its amount.
        if (name.Contains("bullet") || name.Contains("SimKhardar") || name.Contains("Min") || name.Contains("wall") || name.Contains("Foogas"))
        {
            if (!shield.gameObject.activeSelf)
            {
                health -= amount;
                SendMessage("Strike");
            }
        }
        else
        {
            health += amount;

        }

        // Smoke shows below a quarter of the starting health (under 25 of 100) while fuel remains.
        if (health < orginalHealth / 4 && fuel > 0)
        {
            if (!smoke.gameObject.activeSelf)
                smoke.gameObject.SetActive(true);
        }
        else
        {
            if (smoke.gameObject.activeSelf)
                smoke.gameObject.SetActive(false);
        }


        // The cap applies after the smoke check and before the Lose test and the bar update.
        if (health > orginalHealth)
            health = orginalHealth;

        if (health <= 0)
        {
            SendMessage("Lose");
        }

        health_bar.GetComponent<UnityEngine.UI.Image>().fillAmount = health * zaribHealth;
    }

    //------------------------------------------------------------------
    void Score(int s)
    {
        score += s;
        score_text.SendMessage("PrintNumber", score);

    }

    //------------------------------------------------------------------
    void OnSetPoint()
    {
        EncryptedPlayerPrefs.SetInt(Application.loadedLevelName + "_hscore", score);
        PlayerPrefs.SetFloat(Application.loadedLevelName + "_fuel", fuel);
        PlayerPrefs.SetFloat(Application.loadedLevelName + "_health", health);

    }

    //------------------------------------------------------------------
    void OnResetPoint()
    {
        EncryptedPlayerPrefs.SetInt(Application.loadedLevelName + "_score", 0);
        EncryptedPlayerPrefs.SetInt(Application.loadedLevelName + "_hscore", 0);
        PlayerPrefs.SetFloat(Application.loadedLevelName + "_fuel", 1);
        // The value -1 marks that no health was saved; OnCheckPoint replaces it with the current
        // health.
        PlayerPrefs.SetFloat(Application.loadedLevelName + "_health", -1);
    }

    //------------------------------------------------------------------
    void OnCheckPoint()
    {
        fuel = PlayerPrefs.GetFloat(Application.loadedLevelName + "_fuel", 1);

        // If no value is stored, the current health is kept.
        float tmp_health = PlayerPrefs.GetFloat(Application.loadedLevelName + "_health", health);

        score = EncryptedPlayerPrefs.GetInt(Application.loadedLevelName + "_hscore", 0);
        // Score(0) changes nothing and only refreshes the score text.
        Score(0); 

        if (tmp_health == -1)
            tmp_health = health;
        health = tmp_health;

        fuel_Bar.GetComponent<UnityEngine.UI.Image>().fillAmount = fuel;
        health_bar.GetComponent<UnityEngine.UI.Image>().fillAmount = health * zaribHealth;
    }

    //------------------------------------------------------------------
    void FireBullet()
    {
        bullet_Count_OnJoyStick.FindChild("fireBullet").gameObject.SetActive(true);
    }

    //------------------------------------------------------------------
    void EnablePlayer(bool b)
    {
        enablePlayer = b;
    }

    //------------------------------------------------------------------
    void GetLevelScore()
    {
        // BroadcastMessage reaches the main camera and all of its children, and it needs a
        // receiver.
        Camera.main.BroadcastMessage("GetLevelScore", score);
    }

    //------------------------------------------------------------------
    void GetHealth()
    {
        Camera.main.BroadcastMessage("GetHealth", health);
    }
}
