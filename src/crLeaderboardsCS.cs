/*
 * Talks to a leaderboard server over HTTP with Unity's WWW class. Fetched text is not parsed here:
 * it is sent whole to serverManageMent as a "UsersScore" message. Submits add a device ID field
 * and can ask for the scores again once the post succeeds. OnGUI draws a window from the _names
 * and _scores columns while scriptEnabled is true.
 */
using UnityEngine;
using System.Collections;

public class crLeaderboardsCS : MonoBehaviour {
	public Transform serverManageMent ;
    public int guiID;
    public bool scriptEnabled { get; set; }

    public string onlinePHPURL = "http://www.scoreserver.example/leaderboard.php";
    public string localPHPURL = "localhost/leaderboard.php";
    public bool online = true;
    public Rect windowRect = new Rect(50, 50, 400, 400);

    private float windowHeight;
    private Vector2 scrollPosition = Vector2.zero;

    private string _names = string.Empty;
    private string _scores = string.Empty;

    //URL of the webserver, different if using online or offline
    private string URL
    {
        // The online flag chooses which configurable URL is used, and the same flag is sent as a
        // request field.
        get { return online ? onlinePHPURL : localPHPURL; }
    }


    public void GetScores()
    {
        StartCoroutine(_GetScores());
    }

    private IEnumerator _GetScores()
    {
        WWW w = new WWW(URL + "?action=1&online=" + (online ? 1 : 0));

        yield return w;

        if (w.error != null)
        {
            Debug.Log("Something went wrong");
            yield break;
        }
		
		print(w.text);
        // Receivers of "UsersScore" get the raw response text; with DontRequireReceiver, a missing
        // handler does not cause an error.
        serverManageMent.SendMessage("UsersScore", w.text , SendMessageOptions.DontRequireReceiver );
    }

    public void SubmitScore(string name, int score , bool sendScore )
    {
        StartCoroutine(_SubmitScore(name, score,sendScore));
    }

    private IEnumerator _SubmitScore(string name, int score , bool sendScore )
    {
        WWWForm form = new WWWForm();
        form.AddField("action", "0");
        form.AddField("online", online ? 1 : 0);
        form.AddField("playername", name);
        form.AddField("score", score.ToString());
		
		// On Android the ID comes from AndroidBridge; on other platforms it is a random number in
		// [0, 0.5) written as a string.
		if (Application.platform == RuntimePlatform.Android) {
			string deviceID = AndroidBridge.getDeviceID();
			form.AddField("deviceID", deviceID);	
		}else {
			form.AddField("deviceID", Random.Range(0 , 0.5f ).ToString());	
		}
		
        WWW w = new WWW(URL, form);

        yield return w;

        if (w.error != null)
        {
            Debug.Log("Something went wrong while submitting the score");
            yield break;
        }

        Debug.Log("Results from SubmitScore\n" + w.text);
		
		// Runs only when the submit succeeded, because the error branch above returns before this
		// line.
		if(sendScore) GetScores();
    }


    private void OnGUI()
    {
        if (scriptEnabled)
            GUI.Window(guiID, windowRect, Leaderboard, "Leaderboards");
    }

    private void Leaderboard(int windowID)
    {
        // The visible area is the window minus its margins, and windowHeight sets how tall the
        // scrolling content is.
        scrollPosition = GUI.BeginScrollView(new Rect(10, 30, windowRect.width - 20, windowRect.height - 40), scrollPosition, new Rect(0, 0, windowRect.width - 40, windowHeight));

        GUI.Label(new Rect(0, 0, windowRect.width * .45f, (windowHeight)), _names);
        // Scores start halfway across the window and names sit on the left, each column 45% of the
        // window wide.
        GUI.Label(new Rect(windowRect.width * .5f, 0, windowRect.width * .45f, (windowHeight)), _scores);

        GUI.EndScrollView();

    }
}
