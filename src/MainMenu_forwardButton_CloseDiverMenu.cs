/*
 * On click, asks the assigned diver menu to close its popup through ClosePopUp.
 */
using UnityEngine;

public class MainMenu_forwardButton_CloseDiverMenu : MonoBehaviour {

    public Transform diverMenu;

    bool isUp;

    // Use this for initialization
    void Start () {
    }

    void OnClickUp() {
        diverMenu.SendMessage("ClosePopUp");
    }

    void IsUp() {
        isUp = true;
    }
}
