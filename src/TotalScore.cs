using UnityEngine;

public class TotalScore : MonoBehaviour
{
    public Transform font;
    int score;
    
	// Use this for initialization
	void Awake ()
	{
	   string ss = PlayerPrefs.GetString("GameOver", "false");
	   // Until the game is over, the total is rebuilt from the Day1-3 and Night1-3 scores each
	   // time.
	   if (ss == "false")
	   {
           for (int i = 1; i < 4; i++)
           {
               int t1 = EncryptedPlayerPrefs.GetInt("Day" + i + "_score", 0);
               int t2 = EncryptedPlayerPrefs.GetInt("Night" + i + "_score", 0);
               score += t1 + t2;
           }

	       EncryptedPlayerPrefs.SetInt("TotalScore", score);

           // Reaching Day4 freezes the total, so later loads read the stored value.
           if (PlayerPrefs.GetString("LevelToPlay") == "Day4")
               PlayerPrefs.SetString("GameOver", "true");
	   }
	   else
	   {
            score = EncryptedPlayerPrefs.GetInt("TotalScore", score);
	   }
        font.SendMessage("PrintNumber", score);
        EncryptedPlayerPrefs.SetInt("TotalScore", score);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
