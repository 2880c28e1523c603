/*
 * Keeps a detached visual model following the ship body and runs the loss sequence, checkpoint
 * position storage and end-level kill counting. Other components reach it through SendMessage.
 * Lose plays audio and particles, disables the player, then after 1.5 seconds Lose1 tells the
 * scene the level is lost. OnSetPoint, OnCheckPoint and OnResetPoint store, restore and clear the
 * position in PlayerPrefs under keys prefixed with the level name. Kills are counted only after
 * EndLevel(true) has been received.
 */
using UnityEngine;

public class Player_Ship : MonoBehaviour
{
    public GameObject particle_onDetroy;
    public AudioClip audio_onDetroy;

    private bool enablePlayer = true;
    private bool endLevel = false;

    private Color alpha = Color.white;

    public int maxEnemyToEndLevel = 10;

    //------------------------------------------------------------------
    public Transform model;
    private Vector3 playerRotation;
    private int enemyKilled = 0;
    private bool majmoueKilled = false;
    private bool ejraShod = false;


    //------------------------------------------------------------------
    void Awake()
    {
        // Detaching the model lets Update set its rotation apart from the physics body; its
        // position is copied each frame instead.
        model.SetParent(null);
    }

    //------------------------------------------------------------------
    void Start()
    {
        alpha.a = 0.5f;
    }

    //------------------------------------------------------------------
    void Update()
    {
        if (!enablePlayer)
            return;

        model.position = transform.position;
        Vector3 euler = transform.eulerAngles;

        if (!endLevel)
        {
            // eulerAngles.z runs from 0 to 360, so this keeps the model within 40 degrees of
            // upright either way. A body at 100 gives a model at 40, and a body at 250 gives 320.
            // Exactly 180 keeps the model's previous rotation. After EndLevel the model follows
            // the body fully.
            if (euler.z >= 40 && euler.z < 180)
                euler.z = 40;
            else if (euler.z <= 320 && euler.z > 180)
                euler.z = 320;
            else if (euler.z == 180)
                euler = model.eulerAngles;

        }

        model.eulerAngles = euler;

    }

    //------------------------------------------------------------------
    void Lose()
    {

        // The guard stops the loss sequence from running twice, because EnablePlayer(false) below
        // clears the flag.
        if (!enablePlayer)
            return;

        if (audio_onDetroy)
        {
            audio.clip = audio_onDetroy;
            audio.loop = false;
            audio.Play();
        }

        // SendMessage reaches the EnablePlayer handler on every component of this GameObject, so
        // movement, targeting and UI stop together.
        SendMessage("EnablePlayer", false);
        EnablePlayer(false);

        if (particle_onDetroy)
        {
            Vector3 pos = transform.position;
            // The particle is offset 0.1 along negative z from the ship.
            pos.z -= 0.1f;
            Instantiate(particle_onDetroy, pos, transform.rotation);
        }
        Invoke("Lose1", 1.5f);
    }
    void Strike()
    {


    }
    //------------------------------------------------------------------
    void EnablePlayer(bool b)
    {
        enablePlayer = b;
    }

    //------------------------------------------------------------------
    void OnPopUp()
    {
        SendMessage("EnablePlayer", false);

    }

    void OnEndPopUp()
    {
        SendMessage("EnablePlayer", true);

    }
    //------------------------------------------------------------------
    void OnCheckPoint()
    {
        string pos = PlayerPrefs.GetString(Application.loadedLevelName + "_PlayerPosition");
        // The stored format is "x#y", as written by OnSetPoint; a string with no '#' leaves the
        // position unchanged.
        if (pos.Contains("#"))
        {
            string[] coordinates = pos.Split('#');
            float x = float.Parse(coordinates[0]);
            float y = float.Parse(coordinates[1]);
            // A zero on either axis counts as no checkpoint, so the "0#0" written by OnResetPoint
            // restores nothing. The current z is kept.
            if (x != 0 && y != 0)
                transform.position = new Vector3(x,y,transform.position.z);
        }


    }

    //------------------------------------------------------------------
    void OnSetPoint(Transform t)
    {
        // If the camera is passed, the ship's own position is saved instead.
        if (t == Camera.main.transform)
            t = transform;

        PlayerPrefs.SetString(Application.loadedLevelName + "_PlayerPosition", t.position.x + "#" + t.position.y);

    }

    //------------------------------------------------------------------
    void OnResetPoint()
    {
        PlayerPrefs.SetInt(Application.loadedLevelName + "_LoseCount", 0);
        PlayerPrefs.SetString(Application.loadedLevelName + "_PlayerPosition", "0#0");
    }


    //------------------------------------------------------------------
    void Lose1()
    {
        // This cancels a pending WinLevel invoke on this behaviour, so that a win cannot follow
        // the loss.
        CancelInvoke("WinLevel");
        // Every active GameObject receives OnLoseLevel with the ship transform; a receiver is
        // optional.
        foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
        {
            go.SendMessage("OnLoseLevel", transform, SendMessageOptions.DontRequireReceiver);
        }

        int loseCount = PlayerPrefs.GetInt(Application.loadedLevelName + "_LoseCount", 0);
        loseCount++;
        PlayerPrefs.SetInt(Application.loadedLevelName + "_LoseCount", loseCount);
        // The camera must have a child named "lose"; it is shown after the counter is saved.
        Camera.main.transform.FindChild("lose").gameObject.SetActive(true);
    }
    void OnAlert(bool b)
    {
    }
    void EnemyKill(string n)
    {
        // Kills count only after EndLevel(true), and they stop once ejraShod has been set by
        // completion.
        if (!endLevel || ejraShod)
            return;

        // majmoueKilled latches when an enemy name contains "EndLevel". Kills before it still
        // count: with maxEnemyToEndLevel 10, nine kills followed by that one give 10 and complete
        // the mission.
        if (n.Contains("EndLevel") && endLevel == true)
            majmoueKilled = true;

        enemyKilled++;
        if (majmoueKilled && enemyKilled >= maxEnemyToEndLevel)
        {
            // The mission is saved as complete and the first child of the object tagged
            // "MissionComplete" is shown. ejraShod blocks any repeat.
            PlayerPrefs.SetString(Application.loadedLevelName + "_Mission_@MM@EndLevel", "true");
            Transform t = GameObject.FindWithTag("MissionComplete").transform.GetChild(0);
            t.gameObject.SetActive(true);
            ejraShod = true;
        }
    }

    void EndLevel(bool b)
    {
        endLevel = b;
    }

    void EndMissionComplete()
    {
        // This uses the same condition that completes the mission in EnemyKill.
        if (endLevel && majmoueKilled && enemyKilled >= maxEnemyToEndLevel)
            Camera.main.transform.FindChild("win").gameObject.SetActive(true);
    }

}
