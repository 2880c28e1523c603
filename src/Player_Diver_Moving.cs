/*
 * Steers the diver from two EasyJoysticks in FixedUpdate. moveJoy turns the sprite to face the
 * stick and, above a magnitude of 0.25, pushes it along its local up. Holding underWaterJoy dives:
 * the sprite turns half-transparent, shrinks to 0.9, moves to z 20 and sends UnderWater(true).
 * Releasing it reverses all of this at z 15 and sends UnderWater(false). An alert forces the diver
 * to surface and blocks diving. PressBulletJoy from the weapons component suppresses swimming.
 */
using UnityEngine;

public class Player_Diver_Moving : MonoBehaviour 
{

    public float speed_animation;
    public AudioClip audio_underWater, audio_swimming, audio_AfetrUnderWater;
    float underWater_scale = .9f;

    public  bool underWater;

    public EasyJoystick moveJoy;
    public EasyJoystick underWaterJoy;

    bool pressbulletJoy;
    public Transform rightTools, leftTools;
    bool onAlert;
    public float speed = 10;
    

    Color alpha = Color.white;
    bool enablePlayer = true;
    bool toolsShown = true;
	// Use this for initialization
	void Start ()
    {
        // Half-transparent white is the tint used while diving.
        alpha.a = .5f;
        
	}
	

    void FixedUpdate()
    {
        if (!enablePlayer)
            return;

        // An alert received while diving surfaces the diver. UnderWater_OnClickUp clears
        // underWater, so this fires once.
        if (onAlert && underWater)
        {
            UnderWater_OnClickUp();

        }
        CheckJoySticks();
        
    }


    void CheckJoySticks()
    {
        float magnitude = 0;
        Vector3 angle = moveJoy.MoveInput();
        // A released stick keeps the last heading and leaves magnitude at 0.
        if (angle != Vector3.zero)
        {
            float ang = Mathf.Atan2(angle.y, angle.x) * Mathf.Rad2Deg;
            // Atan2 measures from +x, and subtracting 90 points the sprite's local up along the
            // stick. Example: stick (1,0) gives -90°, so up faces right.
            ang -= 90;

            magnitude = angle.magnitude;
            transform.eulerAngles = Vector3.forward * ang;

        }

        if (underWaterJoy.IsPressed() && !onAlert)
        {
            if (!underWater)
                UnderWater_OnClickDown();

            // Another clip is stopped first, and the underwater clip is restarted whenever it is
            // not playing.
            if (audio.clip != audio_underWater)
                audio.Stop();

            if (!audio.isPlaying)
            {
                audio.clip = audio_underWater;
                audio.Play();
            }
        }
        else if (underWater)
        {
            UnderWater_OnClickUp();
        }



        // The toolsShown flag makes OnMoving go out only when the state changes. Between 0.1 and
        // 0.25, the tools get OnMoving(true) but the diver does not translate.
        if (magnitude > .1f)
        {

            if (toolsShown)
            {

                rightTools.SendMessage("OnMoving", true);
                leftTools.SendMessage("OnMoving", true);

                toolsShown = false;
            
            }

        }
        else
        {
            if (!toolsShown)
            {

                rightTools.SendMessage("OnMoving", false);
                leftTools.SendMessage("OnMoving", false);

                toolsShown = true;

            }
        }



        if ((magnitude > .25f && !underWater && !pressbulletJoy))
        {
            if (!animation.isPlaying)
                animation.Play();

            // Per step, the diver moves magnitude × speed_animation × speed × deltaTime. Example:
            // 1 × 1 × 10 × 0.02 gives 0.2 units. The else branch zeroes speed_animation, so
            // movement only occurs once it is above 0 again.
            transform.Translate(Vector3.up * magnitude * speed_animation * speed * Time.deltaTime);

            if (!audio.isPlaying)
            {
                audio.clip = audio_swimming;
                audio.Play();
            
            }

            
        }
        else
        {
            animation.Stop();
            animation.Rewind();

            speed_animation = 0;
        
        }



        

        
    
    }


    void UnderWater_OnClickDown()
    {
        
        GetComponent<SpriteRenderer>().color = alpha;

        underWater = true;

        Vector3 scale = Vector3.one * underWater_scale;
        transform.localScale = scale;

        // Diving uses z 20 and surfacing uses z 15, the same two depths that
        // Player_Diver_Trigger's Blinking toggles between.
        transform.position = new Vector3(transform.position.x, transform.position.y, 20);
        SendMessage("UnderWater", true);
    
    }


    void UnderWater_OnClickUp()
    {

        GetComponent<SpriteRenderer>().color = Color.white;

        // Surfacing always restarts the after-dive clip.
        audio.Stop();
        audio.clip = audio_AfetrUnderWater;
        audio.Play();
        
        underWater = false;
        transform.localScale = Vector3.one;

        transform.position = new Vector3(transform.position.x, transform.position.y, 15);
        SendMessage("UnderWater", false);
    
    }


    void EnablePlayer( bool  b)
    {
        enablePlayer = b;
    
    }


    void PressBulletJoy(bool b)
    {

        pressbulletJoy = b;
    }




    void DisableAudio()
    {
        audio.clip = null;
    }


    void OnAlert(bool b)
    {

        // Going on alert while under water surfaces the diver before diving is blocked.
        if (underWater && b)
            UnderWater_OnClickUp();

        onAlert = b;
    }
}
