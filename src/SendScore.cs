/*
 * Drives a panel that either registers a player name or shows the leaderboard, depending on
 * whether a UserName is stored in PlayerPrefs. For a known user, OnEnable shows their name and
 * TotalScore in row 0 and starts SendMail at once. SendMail probes probeURL to decide
 * connectivity. It then either stores the new registration and submits with false, or submits with
 * true from the leaderboard view. UsersScore fills rows 1 onward from a colon-separated reply.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SendScore : MonoBehaviour
{
    public crHighScoresCS HighScores;
    public crLeaderboardsCS LeaderBoards;
    public Transform registering, leadetboard;
    public Transform username, email, phone;
    public Transform scores, userNames, myScoreOnHighScore, myRank; 
    public Transform registerComplete_alert, noConnection_alert, fillAll_alert, toolTip;
    public Transform loading;
    public bool alwaysRegister = false;
    public string probeURL = "http://torlalio.co.ir";
    bool onSending;
    string u, e, p;
    int totalScore;
    bool isConnected;

    void Awake()
    {
        // On Android with alwaysRegister set, the stored name is cleared on each Awake, so the
        // registration view appears every time.
        if (alwaysRegister && Application.platform == RuntimePlatform.Android)
        {
            PlayerPrefs.SetString("UserName", string.Empty);
        }
    }

    void OnEnable()
    {
        Camera.main.SendMessage("TargetToTrig", transform);
        loading.renderer.enabled = false;
        onSending = false;

        totalScore = PlayerPrefs.GetInt("TotalScore", 0);
        u = PlayerPrefs.GetString("UserName", string.Empty);
        // An empty stored name means the player is not registered. Only the form and a tooltip are
        // shown, and nothing is sent.
        if (u == string.Empty)
        {
            registering.gameObject.SetActive(true);
            leadetboard.gameObject.SetActive(false);
            toolTip.animation.Play("Home_Alert_Visible");
            return;
        }
        else
        {
            leadetboard.gameObject.SetActive(true);
            registering.gameObject.SetActive(false);
            loading.renderer.enabled = true;

            userNames.FindChild("0").GetComponent<Text>().text = u;
            scores.FindChild("0").GetComponent<Text>().text = totalScore.ToString();

            StartCoroutine(SendMail());
        }     
    }

    void Update()
    {
    }

    public void SendUserData() //when that send to score
    {
        // onSending keeps repeated taps from starting several coroutines; it is reset at the end of
        // SendMail and when the panel opens again.
        if (onSending)
            return;

        u = username.GetComponent<InputField>().text;
        e = email.GetComponent<InputField>().text;
        p = phone.GetComponent<InputField>().text;

        // Only the user name is required; email and phone may be empty.
        if ( u == string.Empty )
        {
            fillAll_alert.SendMessage("PlayAnimation"); //Alert
            return;
        }

        onSending = true;
        loading.renderer.enabled = true;
        StartCoroutine(SendMail());
    }

    IEnumerator SendMail()
    {
        WWW www = new WWW(probeURL);
        yield return www;
        // After the yield the request has finished, so connectivity rests on whether the probe
        // downloaded any bytes at all.
        if (www.isDone)
        {
            if (www.bytesDownloaded > 0)
            {
                isConnected = true;
            }
            else
            {
                isConnected = false;
            }
        }
        else
        {
            isConnected = false;
        }

        if (!isConnected)
        {
            noConnection_alert.SendMessage("PlayAnimation");
        }
        else
        {
            // Rows 1 onward stay hidden until UsersScore refills them; row 0 is the player's own
            // row and stays visible.
            for (int j = 1; j < scores.childCount; j++)
            {
                scores.FindChild(j.ToString()).GetComponent<Text>().enabled = false;
                userNames.FindChild(j.ToString()).GetComponent<Text>().enabled = false;
            }
            myRank.GetComponent<Text>().enabled = false;

            // Contact data is saved only after the connectivity check passes, so an offline
            // attempt leaves the player unregistered. A successful registration then closes this
            // panel.
            if (registering.gameObject.activeSelf)
            {
                PlayerPrefs.SetString("UserName", u);
                PlayerPrefs.SetString("Email", e);
                PlayerPrefs.SetString("Phone", p);

                registerComplete_alert.SendMessage("PlayAnimation"); //Alert

                LeaderBoards.SubmitScore(u, totalScore, false); 
                gameObject.SetActive(false);
            }
            else if(leadetboard.gameObject.activeSelf)
            {
                loading.renderer.enabled = false;
                LeaderBoards.SubmitScore(u, totalScore, true);
            }
        }

        // Runs on every path, including offline, so the player can tap send again.
        onSending = false;
        loading.renderer.enabled = false;
    }

    void UsersScore(string reply)  
    {
        // Example: the reply "x:ana=40:bo=30" gives entries[1] = "ana=40", which fills row 1 with
        // ana and 40; entries[0] is skipped. The reply must hold one name=score entry for each row
        // after row 0.
        string[] entries = reply.Split(':');
        for (int j = 1; j < scores.childCount; j++)
        {
            scores.FindChild(j.ToString()).GetComponent<Text>().enabled = true;
            userNames.FindChild(j.ToString()).GetComponent<Text>().enabled = true;

            string[] entry = entries[j].Split('=');
            userNames.FindChild(j.ToString()).GetComponent<Text>().text = entry[0];
            scores.FindChild(j.ToString()).GetComponent<Text>().text = entry[1];
        }
        myRank.GetComponent<Text>().enabled = true;
    }

    void OnBackButton1()
    {
        registering.gameObject.SetActive(false);
        leadetboard.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }   
}
