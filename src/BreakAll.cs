using UnityEngine;

public class BreakAll : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	
	void BreakChilds ()
	{
		
	}	 
}
