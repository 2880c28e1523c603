/*
 * Eases the dial toward the player's rotation and writes the needle-to-dial angle in whole
 * degrees, with a compass-point label, to a UI text.
 */
using UnityEngine;

public class Compass_Direction : MonoBehaviour {

	public Transform player;
	public Transform aghrabe;
	public Transform value;

	void Start () {
	}
	
	int delta;
	string positionName;

	void Update () {
		// Using Time.deltaTime as the factor covers only part of the remaining angle each frame,
		// so the dial lags and then settles.
		transform.rotation = Quaternion.Slerp (transform.rotation, player.rotation, Time.deltaTime);
		
			// Truncated to an int, and it can be negative. For example, a needle at 10 and a dial
			// at 350 give -340, which becomes 20 below.
			delta=(int)(aghrabe.eulerAngles.z-transform.eulerAngles.z);
		
		if ( delta < 0 ) {
			delta+=360;
		}
		// Exact multiples of 45 get the one- or two-letter names, and angles between them get the
		// three-letter names. For example, 100 falls between 90 and 135 and shows "100 ESE".
		if (delta == 0 || delta == 360) {
			positionName="N";
		}else if ( delta > 0 && delta < 45 ) {
			positionName="NNE";
		}else if ( delta == 45 ) {
			positionName="NE";
		}else if ( delta > 45 && delta < 90 ) {
			positionName="ENE";
		}else if ( delta == 90 ) {
			positionName="E";
		}else if ( delta > 90 && delta < 135 ) {
			positionName="ESE";
		}else if ( delta == 135 ) {
			positionName="SE";
		}else if ( delta > 135 && delta < 180 ) {
			positionName="SSE";
		}else if ( delta == 180 ) {
			positionName="S";
		}else if ( delta > 180 && delta < 225 ) {
			positionName="SSW";
		}else if ( delta == 225 ) {
			positionName="SW";
		}else if ( delta > 225 && delta < 270 ) {
			positionName="WSW";
		}else if ( delta == 270 ) {
			positionName="W";
		}else if ( delta > 270 && delta < 315 ) {
			positionName="WNW";
		}else if ( delta == 315 ) {
			positionName="NW";
		}else if ( delta > 315 && delta < 360 ) {
			positionName="NNW";
		}
		value.GetComponent<UnityEngine.UI.Text>().text=delta.ToString ()+" "+positionName;
	}
}
