/*
 * Moves the local position back and forth on one axis, x first, else y, else z, between mini and
 * maxi. Without smooth, counter moves plusstep or minusstep units per second; with smooth,
 * SmoothDamp eases toward the current end. Each reversal decrements htimes, which starts at twice
 * times, so one count is one round trip. damp pauses at each end for damptime through Enable.
 * EnableDelay restarts the count after a delay, and OnBroken stops the motion and cancels any
 * pending Enable.
 */
using UnityEngine;

public class Transform_Position : MonoBehaviour {
    public bool x = true;
    public bool y;
    public float maxi = 7f;
    public float mini = 1f;
    public float plusstep = 25f;
    public float minusstep = -25f;
    public bool minus;
    public bool plus_transformposition;
    public bool damp;
    public float damptime = 2;
    public bool smooth;
    float Velocity;
    float counter;
    public bool plus = true;
    float Target;
    float Delta;
    float currentposition;
    public float smoothTime_plus = 15;
    public float smoothTime_minus = 15;
    public bool enable = true;
    public bool Loop = true;
    public int times = 1;
    int htimes;

    private Transform mytransform;
    void Awake()
    {
        mytransform = transform;
    }
	// Use this for initialization
	void Start () {
	    htimes = times*2;

	    // Turns maxi and mini into offsets from the start position on the chosen axis. Example:
	    // start x 3, maxi 7 and mini 1 give a range of 4 to 10.
	    if (plus_transformposition)
	    {
            Vector3 v = new Vector3(transform.localPosition.x + maxi, transform.localPosition.y + maxi, transform.localPosition.z + maxi);
            Vector3 v1 = new Vector3(transform.localPosition.x + mini, transform.localPosition.y + mini, transform.localPosition.z + mini);
	        if (x)
	        {
	            maxi = v.x;
	            mini = v1.x;
	        }
	        else if (y)
	        {
	            maxi = v.y;
	            mini = v1.y;
	        }
	        else
	        {
	            maxi = v.z;
	            mini = v1.z;
	        }
	    
	    }
        
        if (x)
        {
            counter = transform.localPosition.x;
        }
        else if (y)
        {
            counter = transform.localPosition.y;
        }
        else
        {
            counter = transform.localPosition.z;
        }

        // Forces minusstep negative, so a positive inspector value still moves the object
        // downward.
        minusstep = -Mathf.Abs(minusstep);


	}
	
	// Update is called once per frame
	void Update () {
        // Loop only matters once htimes reaches 0: with Loop set, the motion continues past the
        // count. A disabled component never moves either way, because the body below also checks
        // enable.
        if(!enable || htimes == 0)
        {
            if(!Loop)
                return;
        }

        
        Vector3 v = mytransform.localPosition;
        if (x)
        {
            currentposition = v.x;
        }
        else if (y)
        {
            currentposition = v.y;
        }
        else
        {
            currentposition = v.z;
        }

        if (enable)
        {
            bool turned = false;

            // The 0.05 tolerance lets a SmoothDamp approach, which never lands exactly on the
            // target, count as arriving. The counter test applies only to stepping mode.
            if ((counter < mini && !smooth) || (currentposition <= mini+ 0.05f))
            {
                if (minus)
                {
                    minus = false;
                    plus = true;
                    htimes--;
                    if (damp)
                    {
                        Invoke("Enable", damptime);
                        enable = false;
                    }
                    // turned keeps the maxi test in the same frame from reversing straight back
                    // when the range is narrower than the two tolerances.
                    turned = true;
                }

            }


            if (!turned && ((counter > maxi && !smooth) || (currentposition >= maxi - 0.05f)))
            {
                if (plus)
                {
                    minus = true;
                    plus = false;
                    htimes--;

                    if (damp)
                    {
                        Invoke("Enable", damptime);
                        enable = false;
                    }
                }
            }

            if (smooth)
            {
                // In smooth mode counter is zeroed, so newPosition equals the SmoothDamp result
                // alone.
                counter = 0;
                if (minus)
                {
                    Target = mini;
                }
                else
                {
                    Target = maxi;
                }

                if (minus)
                {
                    Delta = Mathf.SmoothDamp(currentposition, Target, ref Velocity, smoothTime_minus);
                }
                else
                {
                    Delta = Mathf.SmoothDamp(currentposition, Target, ref Velocity, smoothTime_plus);
                }

            }
            else
            {
                Delta = 0;
                if (minus)
                {
                    // Example: plusstep 25 at 60 fps moves about 0.42 units a frame. counter
                    // itself is not clamped, so after a reversal the position holds at the end
                    // until counter comes back inside the range.
                    counter += minusstep * Time.deltaTime;

                }
                else
                {
                    counter += plusstep * Time.deltaTime;

                }
            }


            
            float newPosition = Delta + counter;
            if (newPosition < mini)
            {
                
                newPosition = mini;
            }
            else if (newPosition > maxi)
            {
                newPosition = maxi;
            }
            if (x)
            {
                v.x = newPosition;
            }
            else if (y)
            {
                v.y = newPosition;
            }
            else
            {
                v.z = newPosition;
            }

            mytransform.localPosition = v;

        }
	}

    void Enable()
    {
        enable = true;
    }

    void Disable()
    {
        enable = false;
    }

    void EnableDelay(float Delay)
    {
        // Resets only once the count is used up; while oscillations remain, the call does nothing.
        if (htimes <= 0)
        {
            enable = false;
            htimes = times * 2;
            Invoke("Enable", Delay);
        }
    }

    void OnBroken()
    {
        enable = false;
        CancelInvoke("Enable");
    }
}
