/*
 * Pins this object to an edge or corner of the main camera's view. On an axis with no edge flag
 * set, it follows the camera's centre instead. Awake, Start and Update each refresh the shared
 * screen corner and call SetPosition, depending on their flags. Once onUpdate is false, the next
 * Update removes the component.
 */
using UnityEngine;

public class ScreenLimitation : MonoBehaviour {
    
    /// <summary>
    /// Top-right corner of the viewport in world space. It is shared by every instance and
    /// overwritten by whichever instance refreshes it last.
    /// </summary>
    public static Vector3 screen;
    private float posZ;

    public bool up = true, down, right, left;


    public Vector2 Delta;
    private Vector2 delta;

    private Transform my;

    public bool onUpdate = true;
    public bool onStart = false;
    public bool onAwake = true;

    void Awake () {
        posZ = transform.position.z;
        screen = Camera.main.ViewportToWorldPoint (new Vector3 (1, 1, 0));
        my = transform;

        if (onAwake) {
            screen = Camera.main.ViewportToWorldPoint (new Vector3 (1, 1, 0));
            SetPosition ();
        }
    }

    // Use this for initialization
    void Start () {
        if (onStart) {
            screen = Camera.main.ViewportToWorldPoint (new Vector3 (1, 1, 0));
            SetPosition ();
        }
    }

    // Update is called once per frame
    void Update () {


        if (onUpdate) {
            screen = Camera.main.ViewportToWorldPoint (new Vector3 (1, 1, 0));
            SetPosition ();
        } else {
            Destroy (this);
        }
    }


    void SetPosition()
    {
        // Half the local scale keeps the object inside the edge, treating the scale as its size,
        // and Delta adds an extra inset. Example: scale 2 by 1, Delta (0.5, 0) and screen.x 5 give
        // x = 5 - 1.5 = 3.5.
        delta = new Vector2(transform.localScale.x / 2.0f, transform.localScale.y / 2.0f);
        delta = delta + Delta; 
        Vector3 v = Vector3.zero;

        if (up) {
            v.y = (screen.y - delta.y);
        } else if (down) {
            // Mirrors the top-edge value around the camera's y, so the bottom edge stays correct
            // after the camera moves.
            v.y = -(screen.y - delta.y) + 2 * Camera.main.transform.position.y ;
        }else{
            v.y = Camera.main.transform.position.y;
        }

        if (right) {
            v.x = (screen.x - delta.x);
        } else if (left) {
            v.x = -(screen.x - delta.x) + 2 * Camera.main.transform.position.x;
        } else {
            v.x = Camera.main.transform.position.x;
        }     
		
        v.z = posZ;
		
        my.position = v;
    }
}
