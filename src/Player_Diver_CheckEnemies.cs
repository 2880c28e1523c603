/*
 * Chooses the nearest tagged target within minDistance while the diver is on alert, and keeps the
 * aim marker on it. OnAlert(true) starts CheckEnemies, which repeats every 0.7 s and replays
 * radiousToGetTarget. GetTargets then hands in the list that replaces enemies. Each frame Update
 * places the aim marker and sends GetAngle with its position. When no "enemy"-tagged object is
 * left, DisableAlert is scheduled one second ahead to tell the camera's "onAlert" child to end the
 * alert. Finding an enemy cancels that pending call.
 */
using UnityEngine;
using System.Collections.Generic;


public class Player_Diver_CheckEnemies : MonoBehaviour 
{

    public float minDistance;

    public List<Transform> enemies;
    public Transform aim;
    float dist;

    bool onAlert;
    bool existEnemy;

    public Transform target;

    float onAlertPos;

    public Transform radiousToGetTarget;


    bool enablePlayer = true;
	// Use this for initialization
	void Start ()
    {
        // Detaching the aim marker stops it from moving and rotating with the diver, so it stays
        // on the target.
        aim.SetParent(null);
    }
	

    void Update()
    {
        if (onAlert && enablePlayer)
        {
            if (enemies.Count > 0)
                GetNearestEnemy();

            if (target)
            {
                // The marker goes to a "centerPos" child when the target has one, and to the
                // target's origin otherwise.
                Transform centerPos = target.FindChild("centerPos");

                if (centerPos)
                {

                    aim.position = centerPos.position;
                }
                else 
                {
                    aim.position = target.position;
                
                }

                aim.GetChild(0).renderer.enabled = true;
                // In the shown code, GetAngle is handled by Player_Diver_Weapons, which turns the
                // diver toward this point only while a fire stick is held.
                SendMessage("GetAngle", aim.position);
            }
            else
            {

                aim.GetChild(0).renderer.enabled = false;
                
            
            }

        }
    
    }



    void CheckEnemies()
    {

        if (!enablePlayer)
            return;
      
        // The call reschedules itself before the alert check. The loop therefore runs until
        // OnAlert(false) cancels it or a disabled player makes it return before rescheduling.
        Invoke("CheckEnemies", .7f);



        if (onAlert)
        {

            radiousToGetTarget.gameObject.SetActive(true);
            radiousToGetTarget.animation.Play();
        
        }
        
    
    }


    void GetTargets(List<Transform> targets)
    {

        
        enemies = targets;
        radiousToGetTarget.gameObject.SetActive(false);
        // An empty list hides the aim marker and schedules the end of the alert.
        if (targets.Count == 0)
        {

            aim.gameObject.SetActive(false);
            Invoke("DisableAlert", 1f);
            return;
        }

    
    }


    void GetNearestEnemy()
    {
        Transform t = null;
        existEnemy = false;

        // The search starts at minDistance, so only closer objects can become the target. Example:
        // with minDistance 8 and enemies at 10 and 6, the one at 6 is chosen.
        dist = minDistance;
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i])
            {
                // Untagged objects are skipped. Any other tag can be aimed at, but only "enemy"
                // keeps the alert alive.
                if (enemies[i].tag != "Untagged")
                {
                    float f = Vector2.Distance(transform.position, enemies[i].transform.position);
                    // The marker is activated for any tagged candidate, even one beyond
                    // minDistance.
                    aim.gameObject.SetActive(true);
                    f = Mathf.Abs(f);
                    if (f < dist)
                    {

                        dist = f;
                        t = enemies[i].transform;

                    }

                    if (enemies[i].tag == "enemy")
                    {

                        existEnemy = true;
                        CancelInvoke("DisableAlert");
                    }
                }
                
            }
            
        }


        // If enemies exist but all are farther than minDistance, t is still null, so target
        // becomes null and Update hides the marker.
        if (!existEnemy)
            Invoke("DisableAlert", 1f);
        else
            target = t;
    }

    void OnAlert(bool b)
    {
        if (!b)
        {
            
            // OnAlert(false) is ignored until the diver rises above onAlertPos. Example: an alert
            // started at y = 10 sets onAlertPos to 5, so a false at y = 3 is ignored and one at y
            // = 6 is accepted.
            if (transform.position.y < onAlertPos)
                return;

        }
        onAlert = b;

        if (!b)
        {

            aim.GetChild(0).renderer.enabled = false;
            CancelInvoke("CheckEnemies");


        }
        else
        {
            CheckEnemies();
            onAlertPos = transform.position.y - 5;
            
        }
    
    
    }



    void DisableAlert()
    {

        Camera.main.transform.FindChild("onAlert").SendMessage("DisableAlert");
    
    }


    void EnablePlayer(bool b)
    {

        enablePlayer = b;

        // Re-enabling restarts the loop, because the pending CheckEnemies returned without
        // rescheduling while the player was disabled.
        if (onAlert && b)
        {

            CheckEnemies();

        }
    }
   
}
