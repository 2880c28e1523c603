/*
 * Shows a floating score when TrigScore arrives or the t key is pressed, and passes the same score
 * to the player. It removes this component in Awake if the "score" child is missing, because the
 * lookup then throws.
 */
using UnityEngine;

public class Scoring : MonoBehaviour {

	public Transform score_obj;
	public Transform score_font ;
	public int score = 100;
	Transform player ; 

	// Use this for initialization
	void Awake () {
		try {
			score_obj = transform.FindChild("score");
			score_font = score_obj.FindChild("font");
			score_obj.gameObject.SetActive(false);
		}catch {
			Destroy (this);
		}
			
	}
	void Start(){
		player = GameObject.FindWithTag("Player").transform;
	}

	void Update(){
		if(Input.GetKeyDown("t")){
			TrigScore();
			}
		}
	void TrigScore(){
		// The popup takes this object's scale before being shown.
		score_obj.localScale = transform.localScale ;
		score_obj.gameObject.SetActive(true);
		score_font.SendMessage("PrintNumber" , score);
		score_font.animation.Play();
		player.SendMessage("Score" , score);
	}

}
