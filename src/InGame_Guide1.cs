/*
 * Shows a guide once, when the tagged player comes within distance of this object. OnGuide puts
 * guideSprite into an Image five children below the camera's Guide child and activates that
 * image's great-grandparent. Clearing guideSprite afterwards stops the Update check from firing
 * again.
 */
using UnityEngine;

public class InGame_Guide1 : MonoBehaviour {
	
	public Sprite guideSprite;
	
	Transform player;

	public float distance = 3.0f;

	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
	
		float dist = Mathf.Abs(Vector2.Distance(transform.position,player.position));

		if(dist < distance && guideSprite){
			// going to show guide
			OnGuide();
			
		}
	}

	void OnGuide(){
		Transform guideRoot = Camera.main.transform.FindChild("Guide");
		Transform guide = guideRoot.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0);
		
		guide.GetComponent<UnityEngine.UI.Image>().sprite = guideSprite;
		guide.GetComponent<UnityEngine.UI.Image>().SetNativeSize();
		
		guide.parent.parent.parent.gameObject.SetActive(true);
		
		guideSprite = null;
	}

}
