/*
 * Fetches and submits high scores over HTTP with Unity's WWW class and shows the fetched list in a
 * scrollable IMGUI window. GetScores and SubmitScore each start a coroutine. A successful fetch
 * fills the name and score columns, sets the content height and turns on scriptEnabled, which
 * makes OnGUI draw the window until a caller clears it.
 */
using UnityEngine;
using System.Collections;

public class crHighScoresCS : MonoBehaviour {
	public Transform serverManageMent ;
	public int guiID;
    public bool scriptEnabled { get; set; }

    public string onlinePHPURL = "http://www.scoreserver.example/highscores.php";
    public string localPHPURL = "localhost/highscores.php";
    public bool online=true;
    public Rect windowRect = new Rect(50, 50, 400, 400);

    private float windowHeight;
    private Vector2 scrollPosition=Vector2.zero;

    private string _names=string.Empty;
    private string _scores=string.Empty;

    //URL of the webserver, different if using online or offline
    private string URL
    {
        // The online flag chooses between the two configurable URLs, and the same flag is sent to
        // the server.
        get { return online ? onlinePHPURL : localPHPURL; }
    }


    public void GetScores()
    {
        StartCoroutine(_GetScores());
    }

    private IEnumerator _GetScores()
    {
		WWW w = new WWW(URL + "?action=1&online=" + (online?1:0));

        yield return w;

        if (w.error != null)
        {
            Debug.Log("Something went wrong\n" + w.error);
            yield break;
        }

        // The reply is a list separated by colons: a leading "0" marks success, and each later
        // entry is name=score.
        string[] args = w.text.Split(':');

        if (args[0] != "0")
        {
            Debug.Log(w.text+"\nThere were no scores returned!!!");
            // Any other status is replaced by a single demo entry, so the window still shows one
            // row.
            args = new string[]{"Demo Player=100000"};
        }

        _names = _scores = string.Empty;

        // Starts at index 1 on success to skip the status token; for "0:Ann=500:Bob=300", names
        // become "Ann\nBob" and scores "500\n300".
        for (int i = args[0] == "0" ? 1 : 0; i < args.Length; ++i)
        {
            string[] fields = args[i].Split('=');
            _names += fields[0] + '\n';
            _scores += fields[1] + '\n';
        }
        // Removes the trailing newline added by the last entry.
        if (_names.Length > 0) _names = _names.Remove(_names.Length - 1);
        if (_scores.Length > 0) _scores = _scores.Remove(_scores.Length - 1);

        // Allows 16 pixels per entry; the count includes the status token, so "0:Ann=500:Bob=300"
        // gives 48.
        windowHeight = args.Length * 16;
		
		scriptEnabled=true;
    }

    public void SubmitScore(string name, int score)
    {
        StartCoroutine(_SubmitScore(name, score));
    }

    private IEnumerator _SubmitScore(string name, int score)
    {
        WWWForm form = new WWWForm();
        form.AddField("action", "0");
        form.AddField("online", online ? 1 : 0);
        form.AddField("playername", name);
        form.AddField("score", score.ToString());

        WWW w = new WWW(URL, form);
	
        yield return w;

        if (w.error != null)
        {
            Debug.Log("Something went wrong while submitting the score");
            yield break;
        }

        // The server's reply is only logged; the displayed list stays as it was until GetScores
        // runs again.
        Debug.Log("Results from SubmitScore\n" + w.text);
    }

   
    private void OnGUI()
    {
        if (scriptEnabled)
            GUI.Window(guiID, windowRect, Leaderboard, "High Scores");
    }

    private void Leaderboard(int windowID)
    {
        // The visible area is the window minus its margins, and the content height comes from
        // windowHeight, so long lists scroll.
        scrollPosition = GUI.BeginScrollView(new Rect(10, 30, windowRect.width - 20, windowRect.height - 40), scrollPosition, new Rect(0, 0, windowRect.width - 40, windowHeight));

        GUI.Label(new Rect(0, 0, windowRect.width * .45f, (windowHeight)), _names);
        // Names take the left 45% of the window and scores start halfway across, so lines with the
        // same index line up.
        GUI.Label(new Rect(windowRect.width * .5f, 0, windowRect.width * .45f, (windowHeight)), _scores);

        GUI.EndScrollView();

    }
}
