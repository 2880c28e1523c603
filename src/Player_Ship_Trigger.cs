/*
 * Handles the ship's 2D trigger and collision contacts. Objects are recognised by substrings of
 * their names. Pickups play a sound, animate and are destroyed after 1.5 seconds, and their
 * effects go by SendMessage to ChangeHealthValue, ChangeFuelValue, FireBullet or Check_Bullet_Bar
 * on this GameObject. Contact with names containing bullet, SimKhardar, Min, Ship, Jip or Foogas
 * costs health unless the shield is active. The non-bullet hits also start a blink sequence that
 * hides the smoke and luncher and disables the hitting collider. Resting against a wall drains
 * health every physics step.
 */
using UnityEngine;

public class Player_Ship_Trigger : MonoBehaviour
{
    public float dec_health_wall = 0.0005f;
    public AudioClip audio_pickUp;
    public AudioClip audio_pickUpFireBullet;
    public AudioClip audio_onStrike;

    public Transform model;
    public Transform shield;
    public Transform smoke;
    private Transform alert_onStrike;
    private Transform pickUp_sound;
    private Transform luncher;

    private bool smoking = false;

    private bool enablePlayer = true;

    private Transform targetThatMakeMeBlink;
    private int blinkIndex = 0;

    //------------------------------------------------------------------
    void Start()
    {
        // These children are looked up once; luncher is null-checked, but alert_onStrike and
        // pickUp_sound are used unchecked.
        luncher = transform.FindChild("luncher/obj");
        alert_onStrike = Camera.main.transform.FindChild("player_OnStrike_Alert");
        pickUp_sound = transform.FindChild("pickUp_sound");

    }

    //------------------------------------------------------------------
    void OnTriggerEnter2D(Collider2D other)
    {

        // Order matters: "bullet_box" and "fire_bullet" both contain "bullet", so they must be
        // tested before the generic bullet branch.
        if (other.transform.name.Contains("shield")) // enable player shield
        {
            shield.gameObject.SetActive(true);
            Audio_PickUp(audio_pickUp);
            other.animation.Play();
            Destroy(other.gameObject, 1.5f);
            // A repeat shield pickup cancels the pending shutdown, so the shield lasts 10 seconds
            // from the latest pickup.
            CancelInvoke("DisableShiled");
            Invoke("DisableShiled", 10);
        }
        else if (other.transform.name.Contains("bullet_box")) // reload bullet
        {
            SendMessage("Check_Bullet_Bar");
            Audio_PickUp(audio_pickUp);
            other.animation.Play();
            Destroy(other.gameObject, 1.5f);
        }
        else if (other.transform.name.Contains("fire_bullet")) // reload fire bullet
        {
            Audio_PickUp(audio_pickUpFireBullet);
            Destroy(other.gameObject, 1.5f);
            other.animation.Play();
            SendMessage("FireBullet");
        }
        else if (other.transform.name.Contains("fuel_box")) //  reload fuel
        {
            // The whole object name is passed, and ChangeFuelValue adds the number after its last
            // underscore; "fuel_box_0.3" would add 0.3.
            SendMessage("ChangeFuelValue", other.name);
            Audio_PickUp(audio_pickUp);
            other.animation.Play();
            Destroy(other.gameObject, 1.5f);
        }
        else if (other.transform.name.Contains("health_box")) // reload health
        {
            SendMessage("ChangeHealthValue", other.name);
            other.animation.Play();
            Audio_PickUp(audio_pickUp);
            Destroy(other.gameObject, 1.5f);
        }
        else if (other.name.Contains("bullet"))
        {
            // While the shield is up, a bullet has no effect at all here.
            if (!shield.gameObject.activeSelf)
            {
                SendMessage("ChangeHealthValue", other.name);
                if (!alert_onStrike.animation.isPlaying)
                {
                    alert_onStrike.animation.Play();
                }
                // The "audioes" child must exist; it plays the strike clip on each unshielded
                // bullet hit.
                transform.FindChild("audioes").audio.clip = audio_onStrike;
                transform.FindChild("audioes").audio.Play();
            }
        }
        else if (other.name.Contains("SimKhardar") || other.name.Contains("Min") || other.name.Contains("Ship") || other.name.Contains("Jip") || other.name.Contains("Foogas"))
        {
            if (!shield.gameObject.activeSelf)
            {
                // The particle message is optional for the other object, but a Foogas must handle
                // OnBroken.
                other.SendMessage("Particle_OnStrike", SendMessageOptions.DontRequireReceiver);
                if (other.name.Contains("Foogas"))
                    other.SendMessage("OnBroken");

                // Ship and Jip hits are charged as "SimKhardar_30", so they always cost 30 health
                // whatever their own names carry.
                if (other.name.Contains("Ship") || other.name.Contains("Jip"))
                    SendMessage("ChangeHealthValue", "SimKhardar_30");
                else
                    SendMessage("ChangeHealthValue", other.name);

                if (luncher)
                    luncher.renderer.enabled = false;

                // Smoke is hidden while blinking and restored by Blinking only if it had been
                // showing; a hit during blinking keeps what the first hit found.
                if (blinkIndex == 0)
                    smoking = smoke.gameObject.activeSelf;
                if (smoking)
                    smoke.gameObject.SetActive(false);

                // Restarts the blink cycle. The collider of the object that was hit is disabled so
                // it cannot hit again until blinking ends; a cut-short blink frees the earlier one.
                CancelInvoke("Blinking");
                if (targetThatMakeMeBlink && targetThatMakeMeBlink.collider2D)
                    targetThatMakeMeBlink.collider2D.enabled = true;
                targetThatMakeMeBlink = other.transform;
                targetThatMakeMeBlink.collider2D.enabled = false;
                model.renderer.enabled = true;
                Blinking();

                // SimKhardar, Ship and Jip hits also push the ship one unit down in world y; Min
                // and Foogas hits do not.
                if (other.name.Contains("SimKhardar") || other.name.Contains("Ship") || other.name.Contains("Jip"))
                {
                    Vector3 pos = transform.position;
                    pos.y--;
                    transform.position = pos;
                }
            }
        }
    }

    //------------------------------------------------------------------
    void OnTriggerStay2D(Collider2D other)
    {

    }

    //------------------------------------------------------------------
    void OnCollisionStay2D(Collision2D other)
    {
        // This runs on every physics step of contact, so the loss scales with step rate: with the
        // default 0.0005 at 50 steps per second, that is 0.025 health per second. The invariant
        // culture keeps the dot that ChangeHealthValue parses back.
        if (!shield.gameObject.activeSelf)
        {
            if (other.transform.tag.Contains("wall"))
            {
                SendMessage("ChangeHealthValue", "wall_" + dec_health_wall.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }



    //------------------------------------------------------------------
    // disable shild
    void DisableShiled()
    {
        shield.gameObject.SetActive(false);
    }

    //------------------------------------------------------------------
    // play audio pickUp
    void Audio_PickUp(AudioClip ac)
    {
        // A missing clip skips playback silently.
        if (ac)
        {
            pickUp_sound.audio.clip = ac;
            pickUp_sound.audio.Play();
        }
    }


    //------------------------------------------------------------------
    void EnablePlayer(bool b)
    {
        enablePlayer = b;
    }

    //------------------------------------------------------------------
    void Blinking()
    {

        blinkIndex++;
        // The model starts visible and blinkIndex starts at 0, so six calls 0.2 seconds apart (one
        // second in all) toggle it five times. The sixth call forces the model visible and resets
        // the index.
        model.renderer.enabled = !model.renderer.enabled;
        if (blinkIndex < 6)
            Invoke("Blinking", 0.2f);
        else
        {
            if (luncher)
                luncher.renderer.enabled = true;

            model.renderer.enabled = true;
            blinkIndex = 0;
            // The stored collider is re-enabled and cleared only if the object still exists.
            if (targetThatMakeMeBlink && targetThatMakeMeBlink.collider2D)
            {
                targetThatMakeMeBlink.collider2D.enabled = true;
                targetThatMakeMeBlink = null;

            }
            if (smoking)
                smoke.gameObject.SetActive(true);

        }
    }
}
