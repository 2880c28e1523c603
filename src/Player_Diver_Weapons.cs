/*
 * Fires bullets and bombs and keeps the ammunition UI in step. While on alert and not under water,
 * holding shootJoy or bombJoy sends PressBulletJoy(true), which stops swimming. Once GetAngle has
 * turned the diver toward the aim, a bullet fires at most every 0.1 s, or a bomb fires and then a
 * loading bar blocks the next bomb. bulletCounter holds rounds in the current magazine,
 * bulletSymbol the spare magazines and bombIndex the bombs. Each count is drawn into UI children
 * named "1", "2", ... Awake keeps the starting counts, which UziBox and OnSetPoint restore.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player_Diver_Weapons : MonoBehaviour 
{

    public EasyJoystick shootJoy, bombJoy;


    public Transform luncher;

    public Transform middleShootPosition;

    public Transform bulletCounter_text;

    public Transform bulletSymbol_ui;
    public Transform bombCount ,bomb_font;
    public Transform bomb_loading;

    public GameObject bullet, bomb;

    public AudioClip audio_fullBullet;
    bool onAlert;
    /// <summary>
    /// Both flags act as cooldowns. Bullets reopen via an Invoke after 0.1 s, and bombs reopen when
    /// Bomb_Loading finishes.
    /// </summary>
    bool letShootBullet =  true,letShootBomb = true;


    bool pressBulletJoy;
    bool rotateToTarget;

    public int bombIndex = 5;
    int bulletCounter =  45;
    public int bulletSymbol = 3;

    bool underWater;
    bool enablePlayer = true;

    /// <summary>
    /// These hold the starting counts used for refills.
    /// </summary>
    int orginalBulletCounter,orginalBulletSymbol,orginalBombCount;
	// Use this for initialization
	void Awake()
    {
        orginalBulletSymbol = bulletSymbol;
        orginalBulletCounter = bulletCounter;
        orginalBombCount = bombIndex;

        // Children are looked up by the names "1" to childCount. Example: with 7 icons and
        // bombIndex 5, icons "6" and "7" are destroyed. Destroy takes effect at the end of the
        // frame, so childCount stays stable during the loop.
        for (int i = 1; i < bombCount.childCount + 1; i++)
        {

            if (i > bombIndex)
                Destroy(bombCount.FindChild(i.ToString()).gameObject);

        }

        for (int i = 1; i < bulletSymbol_ui.childCount + 1; i++)
        {

            if (i > bulletSymbol)
                Destroy(bulletSymbol_ui.FindChild(i.ToString()).gameObject);
        }

        // After 0.1 s, the bullet UI moves under the camera's "Buttons" child.
        Invoke("DeatachWeaponsFont", .1f);
	}
	
	// Update is called once per frame
	void Update()
    {
        if (!enablePlayer)
            return;

        if (onAlert && !underWater)
        {

            if (shootJoy.IsPressed())
            {

                SendMessage("PressBulletJoy", true);
                pressBulletJoy = true;

                // rotateToTarget is only set by GetAngle, so nothing fires until the diver has
                // been aimed at a target.
                if (rotateToTarget)
                    ShootBullet();
                
            }
            else if (bombJoy.IsPressed())
            {

                SendMessage("PressBulletJoy", true);
                pressBulletJoy = true;


                if (rotateToTarget)
                    ShootBomb();
            }
            else
            {
                SendMessage("PressBulletJoy", false);
                pressBulletJoy = false;
                // Releasing both sticks clears the aim, so the next press waits for a fresh
                // GetAngle.
                rotateToTarget = false;
            }
        }
    
    }



    void ShootBullet()
    {

        // The 0.1 s cooldown caps fire at about ten rounds per second. An empty magazine with no
        // spares stops firing here.
        if (bulletCounter > 0)
        {

            if (letShootBullet)
            {

                letShootBullet = false;
                BulletFunction(bullet, middleShootPosition, bullet);
                CalcBullets();
                Invoke("LetShootBullet", .1f);
            }
        }

    
    }



    void ShootBomb()
    {
        // letShootBomb stays false until the loading bar completes.
        if(letShootBomb)
        if (bombIndex > 0)
        {

            letShootBomb = false;
            bombIndex--;
            CalcBombs();
            BulletFunction(bomb, middleShootPosition, bomb);

            Bomb_Loading();
        }
    }


    /// <summary>
    /// The fill rises 0.02 every 0.02 s. Starting from 0, it passes 1 after about 50 steps, roughly
    /// one second, then resets to 0 and allows the next bomb.
    /// </summary>
    void Bomb_Loading()
    {

        float fillAmount = bomb_loading.GetComponent<Image>().fillAmount;

        fillAmount += .02f;
        if (fillAmount > 1)
        {

            fillAmount = 0;
            letShootBomb = true;

        
        }
        else
            Invoke("Bomb_Loading", .02f);




        bomb_loading.GetComponent<Image>().fillAmount = fillAmount;


    

    
    }

    void BulletFunction(GameObject b, Transform shootPosition, GameObject g)
    {

        GameObject middleBullet = (GameObject)Instantiate(b, shootPosition.position, shootPosition.rotation);
        // Zeroing the local rotation under the launcher makes the shot take the launcher's
        // rotation. Unparenting keeps that world pose while the position comes from shootPosition.
        middleBullet.transform.SetParent(luncher);

        middleBullet.transform.localEulerAngles = Vector3.zero;

        middleBullet.transform.SetParent(null);

        // The lowercased prefab name replaces the usual "(Clone)" name.
        middleBullet.name = g.name.ToLower();
    
    }



    void GetAngle(Vector3 target)
    {

        if (!enablePlayer)
            return;

        if (!pressBulletJoy)
            return;

        // direction runs from the target to the diver. The branches below rebuild it as a vector
        // with the same slope whose larger component is ±1, pointing toward +x.
        Vector3 direction = transform.position - target;

        float atan = direction.y / direction.x;

        Vector2 fixedAtan = Vector2.zero;

        if (atan >= 1)
        {
            fixedAtan.x = 1 / atan;
            fixedAtan.y = 1;
        }
        else if (atan < 1 && atan >= 0)
        {

            fixedAtan.y = atan;
            fixedAtan.x = 1;

        }
        else if (atan <= -1)
        {

            fixedAtan.x = -1 / atan;
            fixedAtan.y = -1;
        }
        else if (atan > -1 && atan <= 0)
        {

            fixedAtan.y = atan;
            fixedAtan.x = 1;
        }


        // A negative direction.x flips the vector so it matches the real direction. A vertical
        // direction gives a slope of ±infinity, which the first or third branch turns into (0,±1).
        if (direction.x < 0)
            fixedAtan *= -1;

        float angle = Mathf.Atan2(fixedAtan.y, fixedAtan.x) * Mathf.Rad2Deg;


        // Adding 90° points the diver's local up at the target. Example: with the diver at (0,0)
        // and the target at (3,-3), direction is (-3,3) and the slope is -1. That gives (1,-1),
        // flipped to (-1,1), 135°, then 225°, so up faces (1,-1).
        transform.eulerAngles = Vector3.forward * (angle + 90);

        rotateToTarget = true;


    }



    /// <summary>
    /// Plays the refill clip and always restores every bomb, with the bullet refill chosen as
    /// described below.
    /// </summary>
    void UziBox()
    {

        if (audio_fullBullet)
        {
            audio.clip = audio_fullBullet;
            audio.Play();
        
        
        }


        // A box first restores one spare magazine; with all present, or the current magazine
        // empty, it refills the current magazine instead.
        if (bulletSymbol < orginalBulletSymbol && bulletCounter > 0)
        {

            bulletSymbol++;

        }
        else
        {

            bulletCounter = orginalBulletCounter;

        }

        bombIndex = orginalBombCount;
    
        CalcBombs();
        PrintBullets();
        
        
    }

    void CalcBullets()
    {

        bulletCounter--;


        // Emptying a magazine uses one spare. Example: with 1 round and 2 spares, firing leaves 45
        // rounds and 1 spare. With no spares, the counter stays at 0.
        if (bulletCounter < 1 && bulletSymbol > 0)
        {
            bulletSymbol--;
            bulletCounter = orginalBulletCounter;
        }

        PrintBullets();
    }



    void CalcBombs()
    {
        if (bombIndex < 0)
            return;

        for (int i = 1; i < bombCount.childCount + 1; i++)
        {
            // Icons "1" to bombIndex are shown and the rest hidden, so the row reads as the
            // remaining bombs.
            if (i <= bombIndex)
                bombCount.FindChild(i.ToString()).GetChild(0).renderer.enabled = true;
            else
                bombCount.FindChild(i.ToString()).GetChild(0).renderer.enabled = false;


        }
        

        bomb_font.GetComponent<Text>().text = bombIndex.ToString();

    
    }



    void PrintBullets()
    {


        bulletCounter_text.GetComponent<Text>().text = bulletCounter.ToString();

        for (int i = 1; i < bulletSymbol_ui.childCount + 1; i++)
        {

            // The first bulletSymbol magazine icons are shown, the same way as the bomb icons.
            if(i <= bulletSymbol)
            bulletSymbol_ui.FindChild(i.ToString()).GetChild(0).GetComponent<Image>().enabled = true;
            else
                bulletSymbol_ui.FindChild(i.ToString()).GetChild(0).GetComponent<Image>().enabled = false;


        }
    
    
    }



    void EnablePlayer(bool b)
    {


        enablePlayer = b;
    
    }



    void LetShootBullet()
    {

        letShootBullet = true;
    
    }



    void LetShootBomb()
    {


        letShootBomb = true;
    
    }


    void Lose()
    {

        // Lose reaches this component through the same message as Player_Diver, and the launcher
        // is removed half a second later.
        if (luncher)
            Destroy(luncher.gameObject, .5f);
    
    
    }


    void OnAlert( bool b)
    {
        onAlert = b;

        if (!b)
        {
            // Leaving the alert tells the movement component it may swim again.
            SendMessage("PressBulletJoy", false);
            pressBulletJoy = false;

        }

    
    
    
    }

    void OnBroken()
    {


        CancelInvoke("ShootBullet");

        CancelInvoke("ShootBomb");

    }



    void OnSetPoint()
    {

        // A set point restores all ammunition to the starting counts and redraws the UI.
        bulletSymbol = orginalBulletSymbol;
        bulletCounter = orginalBulletCounter;
        bombIndex = orginalBombCount;

        CalcBombs();
        PrintBullets();


    }


    void OnResetPoint()
    { 
        
        

    }

    void OnCheckPoint()
    {

        int i = PlayerPrefs.GetInt(Application.loadedLevelName + "_bombCount", bombIndex);
        i = PlayerPrefs.GetInt(Application.loadedLevelName + "_bulletCounter", -1);
        i = PlayerPrefs.GetInt(Application.loadedLevelName + "_bulletSymbol", -1);
        CalcBombs();
        PrintBullets();

    }


    void UnderWater(bool b)
    {


        underWater = b;
    
    }

    void DeatachWeaponsFont()
    {


        // Both bullet UI transforms are moved under the camera's "Buttons" child, so they stay
        // with the camera instead of the diver.
        bulletSymbol_ui.SetParent(Camera.main.transform.FindChild("Buttons"));
        bulletCounter_text.SetParent(Camera.main.transform.FindChild("Buttons"));
    
    
    
    
    }

}
