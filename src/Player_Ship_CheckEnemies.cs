/*
 * Chooses the nearest valid enemy for aiming and drives a periodic target scan. Every 0.7 seconds
 * CheckEnemies activates and animates radiousToGetTarget. GetTargets receives a list of enemies,
 * stores it and deactivates the scanner again. Each frame Update puts the detached aim marker on
 * the closest enemy and sends GetAngle with that point. SpecialWeapon steps through the list,
 * sending CalcBulletDestruction to one enemy every 0.25 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player_Ship_CheckEnemies : MonoBehaviour
{
    public float minDistance;
    public Transform radiousToGetTarget;
    public Transform aim;

    private bool enablePlayer = true;


    private float dist;
    private Transform target;


    // for special weapon
    List<Transform> enemy;
    int enemyIndex = -1;

    //------------------------------------------------------------------
    void Start()
    {
        // Detached so that the marker is placed in world space and does not inherit the ship's
        // rotation.
        aim.SetParent(null);
        // The first scan runs at once. While the player is disabled the repeat keeps firing, but
        // each call returns early.
        InvokeRepeating("CheckEnemies", 0, 0.7f);

    }

    public List<Transform> enemies;

    //------------------------------------------------------------------
    void Update()
    {

        if (!enablePlayer)
            return;

        // An empty list clears the target and hides the marker.
        if (enemies.Count > 0)
            GetNearestEnemy();
        else
            target = null;

        if (target)
        {
            // A child named "centerPos" is preferred as the aim point, and the enemy's pivot is
            // used otherwise.
            Transform centerPos = target.FindChild("centerPos");
            if (centerPos)
                aim.position = centerPos.position;
            else
                aim.position = target.position;

            aim.GetChild(0).renderer.enabled = true;
            // The aim point goes to a GetAngle handler on this GameObject.
            SendMessage("GetAngle", aim.position);
        }
        else
            aim.GetChild(0).renderer.enabled = false;


    }


    //------------------------------------------------------------------
    void CheckEnemies()
    {
        if (!enablePlayer)
            return;

        radiousToGetTarget.gameObject.SetActive(true);
        radiousToGetTarget.animation.Play();
    }

    //------------------------------------------------------------------
    void GetTargets(List<Transform> targets)
    {
        enemies = targets;
        radiousToGetTarget.gameObject.SetActive(false);
    }


    //------------------------------------------------------------------
    void GetNearestEnemy()
    {
        Transform t = null;
        // dist starts at minDistance, so only enemies strictly closer can win. With minDistance 5,
        // an enemy at 5 is ignored, and one at 4 beats one at 4.5.
        dist = minDistance;

        for (int i = 0; i < enemies.Count; i++)
        {
            // Destroyed entries test false, and untagged objects are skipped.
            if (enemies[i] && enemies[i].tag != "Untagged")
            {
                // Vector2.Distance ignores the z difference.
                float d = Vector2.Distance(transform.position, enemies[i].transform.position);
                // The aim object is activated whenever any valid enemy exists, even one out of
                // range.
                aim.gameObject.SetActive(true);

                d = Mathf.Abs(d);

                if (d < dist)
                {
                    dist = d;

                    t = enemies[i].transform;
                }
            }
        }
        if (t)
            target = t;
        else
            target = null;


    }

    //------------------------------------------------------------------
    void EnablePlayer(bool b)
    {
        enablePlayer = b;
    }


    //------------------------------------------------------------------
    void SpecialWeapon()
    {


        // enemy refers to the same list object, so the sequence continues on it even if GetTargets
        // later assigns a new list to enemies.
        enemy = enemies;
        enemyIndex = -1;
        CalcBulletDestructionDelay();
    }


    //------------------------------------------------------------------
    void CalcBulletDestructionDelay()
    {
        // The index advances before the check. With 3 enemies the calls go out at 0, 0.25 and 0.5
        // seconds, and the call at 0.75 seconds ends the chain. A destroyed entry is skipped but
        // still uses its 0.25-second slot.
        enemyIndex++;
        if (enemyIndex < enemy.Count)
        {
            if (enemy[enemyIndex])
                enemy[enemyIndex].SendMessage("CalcBulletDestruction", "player_bullet_10000");
            Invoke("CalcBulletDestructionDelay", 0.25f);
        }
    }
}
