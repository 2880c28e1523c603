/*
 * A space-bar firing test that cycles through six modes. Each fresh press advances index, wrapping
 * from 6 back to 1, and re-arms letToShoot. While Space is held, a bullet fires whenever
 * letToShoot is true, and EnableShoot re-arms it after the mode's cooldown. Modes 1 to 3 fire from
 * the middle launcher at 0.5, 0.375 and 0.25 s; modes 4 to 6 fire from both side launchers at the
 * same intervals.
 */
using UnityEngine;

public class Test_Bullet : MonoBehaviour
{
    public Transform middleLuncher, rightLuncher, leftLuncher;

    public GameObject bullet;
    /// <summary>
    /// With the default of 0, the first press selects mode 1.
    /// </summary>
    public int index;
    bool letToShoot;
    
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	    // Because GetKeyDown and GetKey sit in one if/else, the press frame only changes the mode.
	    // Firing starts on the next frame that Space is still held.
	    if(Input.GetKeyDown(KeyCode.Space))
	    {
	        index++;
	        // Re-arming here lets a new press fire at once, even while a cooldown from the
	        // previous mode is pending.
	        letToShoot = true;
            if (index > 6)
                index = 1;
	    }
	    else if (Input.GetKey(KeyCode.Space))
	    {
	        if (index == 1 && letToShoot) //NORAMAL
	        {
	            Instantiate(bullet, middleLuncher.position, middleLuncher.rotation);
	            letToShoot = false;
	            Invoke("EnableShoot", 0.5f);
	        }
	        else if(index == 2 && letToShoot) //FAST
	        {
                Instantiate(bullet, middleLuncher.position, middleLuncher.rotation);
	            letToShoot = false;
	            Invoke("EnableShoot", 0.375f);
	        }
	        else if (index == 3 && letToShoot) //SUPERFAST
	        {
                Instantiate(bullet, middleLuncher.position, middleLuncher.rotation);
	            letToShoot = false;
	            Invoke("EnableShoot", 0.25f);
	        }
	        else if(index == 4 && letToShoot) //NORMAL 2 LUNCHER
	        {
                Instantiate(bullet, rightLuncher.position, rightLuncher.rotation);
                Instantiate(bullet, leftLuncher.position, leftLuncher.rotation);
                letToShoot = false;
                Invoke("EnableShoot", 0.5f);
	        }
            else if (index == 5 && letToShoot) //FAST
	        {
                Instantiate(bullet, rightLuncher.position, rightLuncher.rotation);
                Instantiate(bullet, leftLuncher.position, leftLuncher.rotation);
                letToShoot = false;
                Invoke("EnableShoot", 0.375f);
	        }
            else if (index == 6 && letToShoot) //SUPERFAST
	        {
                Instantiate(bullet, rightLuncher.position, rightLuncher.rotation);
                Instantiate(bullet, leftLuncher.position, leftLuncher.rotation);
                letToShoot = false;
                Invoke("EnableShoot", 0.25f);
	        }
	    }	    
	}

    void EnableShoot()
    {
        letToShoot = true;
    }
}
