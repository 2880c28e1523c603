/*
 * Collects target transforms from colliders entering this trigger: each must have a HealthBar, be
 * rendered, lie inside a 10% margin around the main camera's viewport and sit no more than 3 units
 * below the parent. FinishGettingTargets passes the list upward as GetTargets.
 */
using UnityEngine;
using System.Collections.Generic;
public class Player_GetTargets : MonoBehaviour {
	
	public List<Transform> targets;
	void OnEnable () {
		// Every enable starts an empty list, so earlier targets are dropped.
		targets = new List<Transform>();
	}
	
	void FinishGettingTargets () {
		SendMessageUpwards("GetTargets",targets);
	}
	
	void OnTriggerEnter2D(Collider2D other){
		var v = Camera.main.WorldToViewportPoint(other.transform.position);
		if(v.x > 1.1f || v.x < -.1f || v.y > 1.1f || v.y < -.1f){
			return;
		}
		if(other.GetComponent<HealthBar>() && other.renderer.isVisible){
			var trigged = false;
			for(var i = 0 ; i < targets.Count ; i++){
				if(targets[i] == other.transform || other.transform == transform){
					trigged = true;
				}
			}
			if(!trigged){
				if(other.transform.position.y > transform.parent.position.y - 3){
					targets.Add(other.transform);
				}
			}
		}
	}
}
