/*
 * On Awake, shows the player's total score through font's PrintNumber. Until GameOver is "true",
 * it sums the Day1 to Day3 and Night1 to Night3 scores and stores that sum. When LevelToPlay is
 * Day4 it sets GameOver, so later loads reuse the stored total.
 */
using UnityEngine;

public class TotalScore : MonoBehaviour
{
    public Transform font;
    int score;
    
	// Use this for initialization
	void Awake ()
	{
	   string gameOver = PlayerPrefs.GetString("GameOver", "false");
	   if (gameOver == "false")
	   {
           for (int i = 1; i < 4; i++)
           {
               int dayScore = EncryptedPlayerPrefs.GetInt("Day" + i + "_score", 0);
               int nightScore = EncryptedPlayerPrefs.GetInt("Night" + i + "_score", 0);
               score += dayScore + nightScore;
           }

	       EncryptedPlayerPrefs.SetInt("TotalScore", score);

           if (PlayerPrefs.GetString("LevelToPlay") == "Day4")
               PlayerPrefs.SetString("GameOver", "true");
	   }
	   else
	   {
            // score is still 0 here, so a missing TotalScore reads as 0.
            score = EncryptedPlayerPrefs.GetInt("TotalScore", score);
	   }
        font.SendMessage("PrintNumber", score);
        EncryptedPlayerPrefs.SetInt("TotalScore", score);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
