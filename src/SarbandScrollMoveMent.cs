/*
 * Each PopUp_OnEnd, and each enable in LevelMenu scenes, resets the object's position and starts
 * upward scrolling after 2 real seconds. Dividing by timeScale keeps the speed in real time while
 * paused.
 */
using UnityEngine;
using UnityEngine.UI;
public class SarbandScrollMoveMent : MonoBehaviour {
	public float speed = 1;
	
	bool en;
	Vector3 firstPos;
	// Use this for initialization
	void Awake () {
		firstPos = GetComponent<RectTransform>().localPosition;
	}
	
	void PopUp_OnEnd () {
		CancelInvoke("Enable");
		GetComponent<RectTransform>().localPosition = firstPos;
		Invoke("Enable",2 * Time.timeScale);
	}
	void OnEnable () {
		if(Application.loadedLevelName.Contains("LevelMenu")){
			PopUp_OnEnd();
		}
	}
	void OnDisable () {
		en = false;
	}
	void Enable () {
		en = true;
	}
	// Update is called once per frame
	void Update () {
		if(en){
			transform.Translate(Vector3.up * speed * Time.deltaTime * (1 / Time.timeScale));
		}
	}
}
