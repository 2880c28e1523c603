/*
 * A scene-transition controller that survives scene loads through DontDestroyOnLoad.
 * NextLevelToLoad moves it in front of the camera, broadcasts OnEndLevel, stores the target and
 * plays the outgoing board clip. LoadLevelString or LoadLevel then start Loading, which loads the
 * level asynchronously and drives a percentage bar. OnStartLevel plays the incoming cloud or board
 * clip unless EnableTransition turned it off. SaveNextLevelName advances LevelToPlay through the
 * Day and Night sequence.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class Transition : MonoBehaviour
{
    public Transform cloud, board;
    string currentLevelName;
    AnimationClip animationClip;
    public AnimationClip[] cloudAnimations;
    public AnimationClip[] boardAnimations;
    string nextLevelName;
    int nextLevelIndex;
    public Transform loading_obj, loading_bar, loading_text;
    int loadProgress;
    bool enableTransition = true;

	// Use this for initialization
	void Awake ()
	{
        DontDestroyOnLoad(gameObject);
	    // animationClip tracks the clip that last played, so OnStartLevel can tell whether the
	    // previous transition used the cloud.
	    animationClip = board.animation.clip;
	}
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown("g"))
        {
            PlayerPrefs.SetString("LevelToPlay", "Night1");
        }


    }

    void OnStartLevel()
    {

        Time.timeScale = 1;
        currentLevelName = Application.loadedLevelName;
        string lastLevelLoaded = PlayerPrefs.GetString("LastLevelLoaded", currentLevelName);
        if (enableTransition)
        {
            // After a cloud clip, the cloud plays its first clip. Otherwise the board plays its
            // first clip, but only while the first child sprite is not fully transparent.
            if (animationClip.name.Contains("Cloud"))
            {
                cloud.animation.clip = cloudAnimations[0];
                animationClip = cloud.animation.clip;
                cloud.SendMessage("SetSpeed");
                // timeScale was just set to 1, so play starts after 0.01 s.
                Invoke("CloudAnimationPlay", Time.timeScale/ 100);
            }
            else if (transform.GetChild(0).GetComponent<SpriteRenderer>().color.a != 0)
            {
                board.animation.clip = boardAnimations[0];
                animationClip = board.animation.clip;
                board.SendMessage("SetSpeed");
                Invoke("BoardAnimationPlay", Time.timeScale / 100);
            }
        }
    }

    

    void NextLevelToLoad(string nextLevel)
    {
        enableTransition = true;
        PlayerPrefs.SetString("NextLevel", nextLevel);
        Vector3 v = Camera.main.transform.position;
        v.z = transform.position.z;
        transform.position = v;
        GameObject[] gameObjects = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));
        for (var i = 0; i < gameObjects.Length; i++)
         {
             // Objects without an OnEndLevel method are skipped silently.
             gameObjects[i].SendMessage("OnEndLevel", SendMessageOptions.DontRequireReceiver);
         }


        board.animation.clip = boardAnimations[1];
        animationClip = board.animation.clip;
        board.SendMessage("SetSpeed");
        Invoke("BoardAnimationPlay", Time.timeScale / 100);
        nextLevelName = nextLevel;
    }

    void LoadLevelString()
    {
        // The leading slash looks up a root object named Level, which is destroyed before the next
        // level loads.
        Transform t = transform.Find("/Level");
        if (t)
        {
            Destroy(t.gameObject);
        }
        PlayerPrefs.SetString("LastLevelLoaded", currentLevelName);
        LoadLevel();
    }

    void LoadLevel()
    {
        StartCoroutine(Loading(nextLevelName));
    }

    void BoardAnimationPlay()
    {
        board.animation.Play();
    }

    void CloudAnimationPlay()
    {
        cloud.animation.Play();
    }

    void SaveNextLevelName()
    {
        string gameOver = PlayerPrefs.GetString("GameOver", "false");
        if (gameOver == "true")
            return;

        string levelName = Application.loadedLevelName;
        // Expects the level name to end in a single digit. Example: Day2 leads to Night3, Day3 to
        // Day4, and Night2 to Day2.
        char c = levelName[levelName.Length - 1];
        int i = 0;

        if (levelName.Contains("Day"))
        {
            i = int.Parse(c.ToString());
            if (i < 3)
            {
                PlayerPrefs.SetString("LevelToPlay", "Night" + (i + 1).ToString());
            }
            else
            {
                PlayerPrefs.SetString("LevelToPlay", "Day4");
            }
        }
        else if (levelName.Contains("Night"))
        {
            i = int.Parse(c.ToString());
            PlayerPrefs.SetString("LevelToPlay", "Day" + i.ToString());
        }

        print(PlayerPrefs.GetString("LevelToPlay"));
    }

    void EnableTransition(bool b)
    {
        if (!b)
        {
            // A request to turn transitions off is ignored while the first child sprite's alpha is
            // at most 0.02.
            if (transform.GetChild(0).GetComponent<SpriteRenderer>().color.a <= 0.02f)
            {
                return;
            }
        }

        enableTransition = b;
    }
    IEnumerator Loading(string nextLevel)
    {
        loading_obj.gameObject.SetActive(true);
        AsyncOperation async = Application.LoadLevelAsync(nextLevel);
        while (!async.isDone)
        {
            // Progress is read once per frame, since yield return null waits one frame. Example:
            // progress 0.45 shows 45% and a fill of 0.45.
            loadProgress = (int)(async.progress * 100);
            loading_text.GetComponent<Text>().text = loadProgress + "%";
            loading_bar.GetComponent<Image>().fillAmount= loadProgress/100f;
            yield return null;
        }
        loading_text.GetComponent<Text>().text = "100%";
        loading_bar.GetComponent<Image>().fillAmount = 1f;
        loading_obj.gameObject.SetActive(false);
    }
}
