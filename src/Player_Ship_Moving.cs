/*
 * Steers and moves the ship each physics step from an EasyJoystick. The stick direction sets the z
 * rotation, and the ship always translates along its own local up axis. While the level runs,
 * downward input is blocked; after EndLevel any direction is allowed.
 */
using UnityEngine;

public class Player_Ship_Moving : MonoBehaviour
{
    public float speed = 10;
    public float zAngleDelta;
    public EasyJoystick moveJoy;
    public AudioClip audio_moving;
    public AudioClip audio_slowMoving;

    private bool enablePlayer = true;
    private bool endLevel = false;

    //------------------------------------------------------------------------------------
    void Start()
    {
        audio.clip = audio_moving;
        audio.loop = true;
        audio.Play();
    }

    //------------------------------------------------------------------
    void FixedUpdate()
    {
        if (!enablePlayer)
            return;
        Moving();
    }

    void Moving()
    {
        Vector3 v = moveJoy.MoveInput();
        // Atan2 gives -180 to 180 degrees, with 0 pointing right and 90 pointing up.
        float dir = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
        float magnitude = v.magnitude;
        if (moveJoy.IsPressed())
        {
            if (!endLevel)
            {
                print(dir);
                // Down-right input snaps to facing right and down-left to facing left. The
                // magnitude of -1 leaves only the base speed in Translate.
                if (dir >= -90 && dir < 0)
                {
                    dir = 0;
                    magnitude = -1;
                }
                else if (dir < -90 && dir > -180)
                {
                    dir = 180;
                    magnitude = -1;
                }
                // Subtracting 90 makes local up point along the stick: stick up (90) gives a
                // rotation of 0, and stick right gives -90.
                dir -= 90;
                transform.eulerAngles = Vector3.forward * dir;
            }
            else
            {
                dir -= 90;
                transform.eulerAngles = Vector3.forward * dir;
            }
        }
        else { magnitude = -1; }

        // Restores the main engine loop when input resumes while the slow clip is set.
        if (magnitude > 0 && audio.clip == audio_slowMoving)
        {
            audio.clip = audio_moving;
            audio.loop = true;
            audio.Play();
        }

        // The speed factor is magnitude + 1.3 during the level (0.3 idle, 2.3 at full stick), so
        // the ship never stops. After EndLevel it is magnitude + 1, which gives 0 when idle.
        if (!endLevel)
        transform.Translate(Vector3.up * (magnitude+1.3f) * speed * Time.deltaTime);
        else
            transform.Translate(Vector3.up * (magnitude+1f) * speed * Time.deltaTime);
    }

    void EndLevel()
    {
        endLevel = true;
    }

    void EnablePlayer(bool b)
    {
        enablePlayer = b;
    }

}
