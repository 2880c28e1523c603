/*
 * Treats the Escape key as a back button. It keeps a stack of transforms registered through
 * TargetToTrig; while the stack has entries, Escape sends OnBackButton1 to the top one and pops
 * it. With an empty stack it opens the camera's exit or pause child, or loads the backButton level
 * or the last saved level through Transition. The key is ignored during fades, after OnEndLevel,
 * and after a win or loss.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackButton : MonoBehaviour
{
	public List<Transform> target = new List<Transform>();
	public string backButton;
	
	private Transform transition;
	
	private bool disableBackButton;
	private bool endLevel;
	
	private Transform targetSelected;
	
	
	private bool onExitGame;
	private Transform fade1, fade2;
	private float f1, f2;
	
	// Use this for initialization
	void Start ()
	{		
		fade1 = transform.FindChild("Fade1");
		fade2 = transform.FindChild("Fade2");
		
		transition = transform.Find("/Transition");
	}
	
	// Update is called once per frame
	void Update ()
	{				
		if(Input.GetKeyDown(KeyCode.Escape) && !disableBackButton)
		{
			f1 = fade1.GetComponent<SpriteRenderer>().color.a;
			f2 = fade2.GetComponent<SpriteRenderer>().color.a;
			
			// Exact comparisons: only the alpha pairs 0/0, 0.99/0 and 0.99/0.99 accept the key,
			// and any other fade value skips the press.
			if(f1 == 0 && f2 == 0 || f1 == 0.99f && f2 == 0 || f1 == 0.99f && f2 == 0.99f)
			{
				if(onExitGame)
				{
					print("quit");
					Application.Quit();
					return;
				}

				if(target.Count > 0)
				{
					BackButton1();
				}
				else if(!endLevel)
				{
					if(Camera.main.gameObject.transform.FindChild("exit"))
					{
						Camera.main.gameObject.transform.FindChild("exit").gameObject.SetActive(true);
					}
					else if(Camera.main.gameObject.transform.FindChild("pause"))
					{
						Camera.main.gameObject.transform.FindChild("pause").FindChild("pause").gameObject.SetActive(true);
						
						foreach ( GameObject go in GameObject.FindObjectsOfType(typeof(GameObject)) )
							go.SendMessage("OnPause", SendMessageOptions.DontRequireReceiver);
					}
					else if(backButton.Length > 0)
					{
						transition.SendMessage("NextLevelToLoad", backButton);
					}
					else
					{
						transition.SendMessage("NextLevelToLoad", PlayerPrefs.GetString("LastLevelLoaded"));
						print("s");
					}
				}
			}
		}
	}
	
	void TargetToTrig (Transform t)
	{
		// Registering the transform that is already on top is ignored, so the stack never holds
		// two equal entries in a row.
		if(target.Count>0 && target[target.Count - 1] == t)
			return;
		
		target.Add(t);
		
		targetSelected = t;
	}
	
	void OnPopUp (Transform t)
	{
		
	}
	
	void NullTheTargetForBackButton (Transform t)
	{
		// Pops only when t is the current top; any other transform leaves the stack unchanged.
		if(targetSelected && target.Count > 0 && t == targetSelected)
		{
			target.RemoveAt(target.Count - 1);
			
			if(target.Count  > 0)
				targetSelected = target[target.Count - 1];
			else
				targetSelected = null;
		}
	}
	
	void OnEndLevel ()
	{
		disableBackButton = true;
	}
	void OnWinLevel ()
	{
		endLevel = true;
	}
	void OnLoseLevel ()
	{
		endLevel = true;
		// Removing the component ends all back-key handling after a loss.
		Destroy(this);
	}
	
	void BackButton1 ()
	{
		if(target[target.Count - 1].name == "pause")
		{
			foreach ( GameObject go in GameObject.FindObjectsOfType(typeof(GameObject)) )
				go.SendMessage("OnResume", SendMessageOptions.DontRequireReceiver);
		}
				
		target[target.Count - 1].SendMessage("OnBackButton1", SendMessageOptions.DontRequireReceiver);
		NullTheTargetForBackButton(targetSelected);
	}
	
	void OnExitGame ()
	{
		print ("onExitGame");
		onExitGame = true;
	}
}
