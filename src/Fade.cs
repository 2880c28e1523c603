/*
 * Drives a sprite's alpha through Invoke steps of speed per call. Half fades black up to 0.99 and
 * sends EndFading upward, In fades to clear and hides the renderer, Out fades to opaque black, and
 * Lose goes white up to 0.8 and then runs In.
 */
using UnityEngine;

public class Fade : MonoBehaviour {
	public float speed=.01f;
	float alpha;
	Color halpha;
	SpriteRenderer sr;
	void Start () {
		// Overrides the inspector value, so a fade from 0 to 1 takes about 20 steps.
		speed=.05f;
		sr=GetComponent<SpriteRenderer>();
		halpha=sr.color;
		alpha=0;
		GetComponent<Collider2D>().enabled=false;
	}
	
	void Update () {
		
	}
	void Half () {
		renderer.enabled=true;
		halpha=new Color(0,0,0,0);
		HALF();
		GetComponent<Collider2D>().enabled=true;
	}
	
	
	void In () {
		// In starts from the stored alpha. For example, after Lose it fades down from 0.8.
		halpha=new Color(0,0,0,halpha.a);
		IN();
		GetComponent<Collider2D>().enabled=false;
	}
	void Out () {
		GetComponent<Collider2D>().enabled=false;
		// Restores normal time before fading out.
		Time.timeScale=1;
		renderer.enabled=true;
		halpha=new Color(0,0,0,0);
		OUT();
	}
	void Lose () {
		renderer.enabled=true;
		halpha=new Color(1,1,1,0);
		// LOSE repeats every 0.01 seconds until it reaches 0.8, then cancels itself and starts IN.
		InvokeRepeating("LOSE",0,.01f);
	}
	void HALF () {
		alpha+=speed;
		halpha.a=alpha;
		sr.color=halpha;
		// Caps the alpha just under 1 and notifies parents once. Otherwise it schedules the next
		// step.
		if(alpha>.99f){
			alpha=.99f;
			CancelInvoke("HALF");
			SendMessageUpwards("EndFading");
		}
		else
			Invoke("HALF" , .01f *Time.timeScale);
		halpha.a=alpha;
		sr.color=halpha;
	}
	void IN () {
		alpha-=speed;
		if(alpha<0){
			alpha=0;
			CancelInvoke("IN");
			renderer.enabled=false;
		}
		else
			Invoke("IN" , .01f *Time.timeScale);
		halpha.a=alpha;
		sr.color=halpha;
	}
	void OUT () {
		alpha+=speed;
		if(alpha>1){
			alpha=1;
			CancelInvoke("OUT");
		}
		else
			Invoke("OUT" , .01f *Time.timeScale);
		halpha.a=alpha;
		sr.color=halpha;
	}
	void LOSE () {
		alpha+=speed;
		if(alpha>.8f){
			alpha=.8f;
			CancelInvoke("LOSE");
			Invoke("IN",0);
		}
		halpha.a=alpha;
		sr.color=halpha;
	}
	void DisableClose(){
	}
}
