/*
 * Reacts to 2D trigger contacts by matching parts of the other collider's name. Bottles and enemy
 * bullets pass their own names to ChangeHealthValue. "Min"/"Foogas" objects are broken and deal
 * damage under the name "Min_1000000". "SimKhardar"/"Jip"/"Ship" deal "SimKhardar_30", flip the
 * diver 180°, disable it and drift it for a while before re-enabling. "uzi_box" sends UziBox.
 * Blinking toggles z between 15 and 20 to flash the sprite.
 */
using UnityEngine;

public class Player_Diver_Trigger : MonoBehaviour 
{

    bool enablePlayer = true;

    bool onBlinking;
    bool simKhardar;
    int blinkIndex, simKhardarIndex;
    Transform alert_onStrike;

    public AudioClip audio_onSimkhardar , audio_onBullet;
	void Start ()
    {
        // The strike alert is found once under the main camera and reused.
        alert_onStrike = Camera.main.transform.FindChild("player_OnStrike_Alert");
	}

    void FixedUpdate()
    {
        if (simKhardar)
        {
            // The counter rises before the check, so the drift lasts 51 fixed steps. At 0.02 s per
            // step, that is about 1 s at 1 unit per second along local up.
            simKhardarIndex++;
            transform.Translate(Vector3.up * Time.deltaTime);

            if (simKhardarIndex > 50)
            {
                simKhardar = false;
                simKhardarIndex = 0;
                // This also re-enables this component, which was disabled in the same hit.
                SendMessage("EnablePlayer", true);
            }
        }
    
    
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // While disabled, including during the drift after a hit, contacts are ignored.
        if (!enablePlayer)
            return;

        

        

        if (other.name.Contains("bottle"))
        {

            // The health change is parsed from the number after the last '_' in the bottle's name.
            SendMessage("ChangeHealthValue", other.name);
            other.animation.Play();
            other.audio.Play();
            // Destroying the collider component stops repeat contacts, while the object itself
            // lives until its clip ends plus 0.2 s.
            Destroy(other);
            Destroy(other.gameObject, other.audio.clip.length + .2f);
            Destroy(other.transform.GetChild(1).gameObject);


            
        }
        else
        if (other.name.Contains("enemy_bullet"))
        {
            SendMessage("ChangeHealthValue", other.name);

            if(!alert_onStrike.animation.isPlaying)
                alert_onStrike.animation.Play();

            if (audio_onBullet)
            {
                audio.clip = audio_onBullet;
                audio.Play();

            }
            
        
        }
        else if (other.name.Contains("Min") || other.name.Contains("Foogas"))
        {
            other.SendMessage("Particle_OnStrike",SendMessageOptions.DontRequireReceiver);
            other.SendMessage("OnBroken");
            
            Blinking();
            // The renamed object makes ChangeHealthValue parse 1000000 and subtract it. Any health
            // up to that amount falls to 0.01 or below, which sends Lose.
            other.name = "Min_1000000";
            SendMessage("ChangeHealthValue", other.name);
        
        
        }
        else
            if ((other.name.Contains("SimKhardar") || other.name.Contains("Jip") || other.name.Contains("Ship")) && !onBlinking)
            {
                Blinking();

                if (audio_onSimkhardar)
                {
                    audio.clip = audio_onSimkhardar;
                    audio.Play();

                }

                SendMessage("ChangeHealthValue", "SimKhardar_30");




                Vector3 v = transform.eulerAngles;
                v.z += 180;
                transform.eulerAngles = v;
            
            
            
                SendMessage("EnablePlayer", false);
                simKhardar = true;

            }
            else if (other.name.Contains("uzi_box"))
            {

                // In the shown code, UziBox is handled by Player_Diver_Weapons.
                SendMessage("UziBox");
                other.animation.Play();
                Destroy(other.gameObject, 1.5f);
            }

        

        
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (!enablePlayer)
            return;
    }

    

    void Blinking()
    {
        onBlinking = true;

        blinkIndex++;
        Vector3 v = transform.position;
        // Each call swaps z between 15 and 20. Six calls spread over about 1 s leave a diver that
        // started at 15 back at 15.
        if (transform.position.z > 17.5f)
            v.z = 15;
        else
            v.z = 20;

        transform.position = v;


        if (blinkIndex < 6)
            Invoke("Blinking", .2f);
        else
        {
            onBlinking = false;
            blinkIndex = 0;
        
        }
        
    }


    void EnablePlayer(bool b)
    {

        enablePlayer = b;
    }
}
