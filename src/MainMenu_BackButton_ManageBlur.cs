/*
 * Lowers the back button and hides the camera's Blur child on click or Escape, but only after IsUp
 * has marked the button raised. Clearing isUp makes a repeated press do nothing.
 */
using UnityEngine;

public class MainMenu_BackButton_ManageBlur : MonoBehaviour {
    Transform Blur;

    bool isUp;

    // Use this for initialization
    void Start () {

        Blur = Camera.main.transform.FindChild("Blur");

    }

    void OnClickUp() {
        if (!isUp) {
            return;
        }

        Blur.SendMessage("InVisible");
        animation.Play("MainMenu_BackButtun_Down");
        isUp = false;
    }

    // Update is called once per frame
    void Update () {

        if (Input.GetKeyDown(KeyCode.Escape)) {
            OnClickUp();
        }

    }

    void IsUp() {
        isUp = true;
    }
}
