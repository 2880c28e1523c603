/*
 * Serializable pair of CanvasGroup alpha values for the joystick's idle and pressed states.
 */
using UnityEngine;

[System.Serializable]
public class AlphaControll
{
	public float idleAlpha = .5f;
	public float pressedAlpha = 1.0f;

	public AlphaControll(){}
}
