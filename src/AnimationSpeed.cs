using UnityEngine;

public class AnimationSpeed : MonoBehaviour
{	
	public bool enableOnStart;
	public float delayOnStart;
	public float speed = 1;
	
	void OnEnable ()
	{
		if(enableOnStart)
		{
			Invoke("DelayPlay", delayOnStart);
		}
	}
	
	void SetSpeed ()
	{
		string animName = animation.clip.name;
		
		//set the animation speed, depend on the timeScale
		//since user may want to slow the time...
		animation[animName].speed = 1f / Time.timeScale * speed;
	}
	
	void DelayPlay ()
	{
		SetSpeed();
		animation.Play();
	}
}
