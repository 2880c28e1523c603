/*
 * Tracks an object's health and shows it as the fill of a UI bar. OnStrike subtracts damage and
 * updates the fill. Once health is 0.01 or less, it broadcasts ReadyToDestruction to the object
 * and its children and sends OnBroken to its components. The bar is shown from the start on Day
 * levels, and otherwise when an alert begins or a hit lands.
 */
using UnityEngine;
using UnityEngine.UI;
public class HealthBar : MonoBehaviour {

	public Transform health_object;
	public Transform health_bar;
	public float health = 1;
	public bool impactByDynamite;
	bool justForDay;
	
	bool onAlert;
	float zaribHealth;
	string levelName;
	void Awake(){
        levelName = Application.loadedLevelName;
	}
	
	// Update is called once per frame
	void Update () {

	}
    void Start()
    {
        if (levelName.Contains("Day"))
        {
            Enable_HealthBar();
        }

        if (health_object)
        {
            // The bar's x scale is negated when this object is mirrored, to undo the flip.
            if (transform.localScale.x < 0)
            {
                Vector3 scale = health_object.GetComponent<RectTransform>().localScale;
                scale.x *= -1;
                health_object.GetComponent<RectTransform>().localScale = scale;
            }
        }
        // This is the inverse of the starting health, so fill equals health divided by the start
        // value; e.g. health 4 gives 0.25, and a strike of 1 leaves a fill of 0.75. The starting
        // health must not be zero.
        zaribHealth = 1 / health;
    }

    void Enable_HealthBar()
    {
        if (health_object)
        {
            CancelInvoke("Disable_HealthBar");
            health_object.gameObject.SetActive(true);
        }

    }
    void Disable_HealthBar()
    {
        if (health_object)
        {
            CancelInvoke("Enable_HealthBar");
            health_object.gameObject.SetActive(false);
        }
    }
    void OnBroken()
    {
        if (health_bar)
        {
			Destroy(health_object.GetComponent<Image>(),0.15f);
            Destroy(health_object.gameObject, 0.2f);
        }

		if(justForDay && levelName.Contains("Night")){
			return;
		}
        // when Enemy_broken 
		if(tag=="Untagged"){
			return;
		}
    }

	void JustForDay(bool b){
		justForDay = b;
	}
    void OnAlert(bool b)
    {
		if(justForDay && levelName.Contains("Night")){
			return;
		}
		if (b)
		{
			if(health_bar && !onAlert)
			{
				onAlert = true;
				Enable_HealthBar();
			}
        }
        else
        {
			onAlert = false;
			Disable_HealthBar();
            CancelInvoke("Shoot");
        }

    }
	void OnStrike(int h){
        health -= h;
		if (health_bar)
		{
			health_bar.GetComponent<Image>().fillAmount = health*zaribHealth;
			Enable_HealthBar();
		}
        if (health <= 0.01f)
		{
			BroadcastMessage("ReadyToDestruction", SendMessageOptions.DontRequireReceiver);
			SendMessage("OnBroken", SendMessageOptions.DontRequireReceiver);
			OnBroken ();
		}
	}
}
