/*
 * Polls once a second until its SpriteRenderer has a sprite, which DownloadedSprite can supply,
 * then plays AdsUp, adds a trigger collider and stops polling; five seconds later, or on an
 * earlier OnEndLevel message, it plays AdsDown.
 */
using UnityEngine;

public class Ads : MonoBehaviour
{
	private bool isAdsUp;
	
	// Use this for initialization
	void Start ()
	{
		InvokeRepeating("CheckSprite", 1, 1);
	}
	
	void CheckSprite ()
	{
		SpriteRenderer sp = transform.GetComponent<SpriteRenderer>();
		
		if(sp.sprite && !isAdsUp)
		{
			EnableAnimaion("AdsUp");
			
			isAdsUp = true;
			
			transform.gameObject.AddComponent<BoxCollider2D>();
			collider2D.isTrigger = true;
			
			CancelInvoke("CheckSprite");
			Invoke("OnEndLevel", 5);
		}
	}
	
	void EnableAnimaion (string animName)
	{
		animation.Play(animName);
	}
	void DownloadedSprite (Sprite sprite)
	{
		GetComponent<SpriteRenderer>().sprite = sprite;
	}
	
	void OnEndLevel ()
	{
		// The flag turns any later OnEndLevel call into a no-op once AdsDown has played.
		if(isAdsUp)
		{
			EnableAnimaion("AdsDown");
			isAdsUp = false;
		}
	}
}
