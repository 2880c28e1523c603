/*
 * Draws a non-negative integer with digit sprites on children named 0, 1, 2 and so on, where child
 * 0 holds the ones digit. Awake copies the first child's colour to all digits.
 */
using UnityEngine;
public class PrintNumbers : MonoBehaviour {
	public Sprite[] numbers = new Sprite[10];
	public bool showZeroBehindNumber = true;
	
	
	Transform[] numberIndex;
	public Color mainColor = Color.white;
	// Use this for initialization
	void Awake () {
		mainColor = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
		SetZero();
		ChangeColor(mainColor);
	}
	
	void SetZero(){
	
		numberIndex = new Transform[transform.childCount];
		for(var i = 0 ; i < numberIndex.Length ; i ++){
			numberIndex[i] = transform.FindChild(i.ToString());
			if(showZeroBehindNumber){
				// Unused leading places show a zero sprite or are left blank.
				numberIndex[i].GetComponent<SpriteRenderer>().sprite = numbers[0];
			}else{
				numberIndex[i].GetComponent<SpriteRenderer>().sprite = null;
			}
		}
	}
	void ChangeColor(Color c){
		for(var i = 0 ; i < numberIndex.Length ; i ++){
			numberIndex[i].GetComponent<SpriteRenderer>().color = c;
		}
	}
	
	void PrintNumber(int number){
		if(number < 0){
			number = 0;
		}
		SetZero();
		var s = number.ToString();
		var chars = s.ToCharArray();
		for(var i = 0 ; i < chars.Length ; i ++){
			// Digits fill children from the right: for 305, child 2 gets 3, child 1 gets 0 and
			// child 0 gets 5.
			numberIndex[chars.Length - 1 - i].GetComponent<SpriteRenderer>().sprite = numbers[int.Parse(chars[i].ToString())];
		}
	}
}
