/*
 * Opens the address in url when an OnClickUp message arrives.
 */
using UnityEngine;

public class Open_URL : MonoBehaviour 
{

    public string url;
	// Use this for initialization
	void Start () 
    {
        
	}
	
    
    void OnClickUp()
    {
        Application.OpenURL(url);
    
    }
}
