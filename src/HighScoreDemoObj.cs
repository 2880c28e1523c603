/*
 * Shows a small IMGUI panel for testing the high-score service: the player edits a name, sees a
 * random score, and can submit it or view the list through the linked crHighScoresCS. Pressing
 * View hides the panel and shows only a Back button, which turns the scores window off again and
 * restores the panel.
 */
using UnityEngine;

public class HighScoreDemoObj : MonoBehaviour {
    public crHighScoresCS HighScores;
    public string PlayerName="Player 1";

    private int score;
    private float submitDelay;
    private int minScore = 500;

    private Rect demoArea = new Rect(20, 20, 200, 165);
    private bool showGUI = true;
	
	// Use this for initialization
    private void Start()
    {
        GenerateRandomScore();
    }

    private void GenerateRandomScore()
    {
        // The integer overload of Random.Range excludes its upper bound, so scores fall between
        // 500 and 899999.
        score = Random.Range(minScore, 900000);
    }

    private void OnGUI()
    {
        if (!showGUI)
        {
            if (GUI.Button(new Rect(10, 10, 50, 30), "Back"))
            {
                // The scores window draws only while scriptEnabled is true, so clearing it closes
                // that window.
                HighScores.scriptEnabled = false;
                showGUI = true;
            }
            //Prevent the controls from becoming active for 3 seconds after a submit
            return;
        }
        // Greys out every control below until three seconds after the last submit.
        GUI.enabled = Time.time > submitDelay;

        GUI.Box(demoArea, "High Scores demo");
        GUI.BeginGroup(demoArea);

        GUI.Label(new Rect(10, 40, 80, 25), "Player");
        GUI.Label(new Rect(10, 75, 80, 25), "Score");

        PlayerName = GUI.TextField(new Rect(100, 40, 80, 25), PlayerName);
        GUI.Label(new Rect(100, 75, 80, 25), score.ToString());

        if (GUI.Button(new Rect(10, 110, 80, 35), "Submit"))
        {
            HighScores.SubmitScore(PlayerName, score);
            submitDelay = Time.time + 3;
            // A fresh score is rolled so the next submit sends a different value.
            GenerateRandomScore();
        }

        if (GUI.Button(new Rect(100, 110, 80, 35), "View"))
        {
            HighScores.GetScores();
            showGUI = false;
        }

        GUI.EndGroup();
    }
}
