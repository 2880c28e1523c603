/*
 * Deals area damage when its parent object breaks. ReadyToDestruction arrives by broadcast from
 * HealthBar.OnStrike; it detaches this object, grows it to the detection radius and plays its
 * animation, while the trigger collects each object that has a HealthBar. FinishGettingTargets
 * damages every collected target, and the player if impactOnPlayer is set, with damage falling
 * linearly to zero at half the radius.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestructOthers : MonoBehaviour
{
    public float getTargetRadious = 5;         // this radius for detecting objects
    public float destruction_value = 100;      // if distane=0 and this object is close to target, object health will decrease this value
    public List<Transform> targets;
    public GameObject particle;                // strike destruction particle
    Transform player;
    /// <summary>
    /// Damage per unit of distance inside half the radius; with the defaults this is 100 / (5 / 2)
    /// = 40.
    /// </summary>
    float zarib;
    public bool impactOnPlayer;
    string parentName;
    void Start()
    {
        player = GameObject.FindWithTag("Player").transform;
        // The trigger starts off so that no targets are gathered before the object is ready to
        // destruct.
        transform.collider2D.enabled = false;
        zarib = destruction_value / (getTargetRadious / 2);
    }

	void ReadyToDestruction ()
	{
        // The parent name must be read before detaching, because the parent is gone afterwards;
        // CalcDistanceAndDitruction checks it for "dynamite".
        parentName = transform.parent.name;
        transform.SetParent(null);
        targets = new List<Transform>();
        // Only an unscaled object is grown to the radius, so a scale set in the scene is kept.
        if (transform.localScale == Vector3.one)
        {
            transform.localScale = Vector3.one * getTargetRadious;
        }
        transform.animation.Play();
        Destroy(gameObject, 5);
	}
    void FinishGettingTargets()
    {
        string vibrationValue = PlayerPrefs.GetString("Vibration", "on");
        if (vibrationValue == "on")
        {
            Handheld.Vibrate();
        }
        if (particle)
        {
            GameObject p = (GameObject)Instantiate(particle, transform.position, transform.rotation);
            p.transform.SetParent(transform);
        }
        for (int i = 0; i < targets.Count; i++)
        {
            Transform target = targets[i];
            if (target)
            {
                CalcDistanceAndDitruction(target);
            }
        }

        // The player gets the unrounded damage as text in the invariant culture, so the decimal
        // point is always a dot; with the defaults, 1 unit away gives (2.5 - 1) * 40 = 60, sent as
        // "bullet_60".
        float d = Mathf.Abs(Vector2.Distance(transform.position, player.position));
        if (d < getTargetRadious / 2)
        {
            d = (getTargetRadious / 2) - d;
            if (impactOnPlayer)
            {
                player.SendMessage("ChangeHealthValue", "bullet_"+(d * zarib).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<HealthBar>())
        {
            bool equalObject = false;
            for (int i = 0; i < targets.Count; i++)
            {
                // Each transform is added once, so a target that fires several trigger events is
                // still damaged once.
                if (targets[i] == other.transform || other.transform==transform)
                {
                    equalObject = true;
                }
            }
            if (!equalObject)
            {
                targets.Add(other.transform);
            }
        }
    }

    void CalcDistanceAndDitruction(Transform target)
    {
        bool impactByDynamite = target.GetComponent<HealthBar>().impactByDynamite;
        // Targets flagged impactByDynamite are hurt only by a blast whose former parent's name
        // contains "dynamite"; other targets are hurt by any blast.
        if ((parentName.Contains("dynamite") && impactByDynamite) || !impactByDynamite)
        {
            float d = Mathf.Abs(Vector2.Distance(transform.position, target.position));
            // A target is struck only inside half the radius, in whole units as OnStrike takes them.
            if (d < getTargetRadious / 2)
            {
                d = (getTargetRadious / 2) - d;
                target.SendMessage("OnStrike", (int)(d * zarib));
            }
        }
    }
}
