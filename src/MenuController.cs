/*
 * Toggles the pause menu on Escape or on a controller's menu button. Time-scaled gameplay is
 * frozen while the menu is open, and the settings menu closes along with it.
 */
using System;
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public GameObject pause_menu;
    public GameObject settings_menu;

    private bool menu_flag;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.anyKeyDown) {
            // The scan stops at the first held key code, so the toggle check runs at most once a
            // frame.
            for (KeyCode keyCode = KeyCode.None; keyCode < KeyCode.Joystick8Button19; keyCode++) {
                if (Input.GetKey(keyCode)) {
                    if (Input.GetKeyDown(KeyCode.Escape) || JoystickMenuCheck(keyCode)) {
                        menu_flag = !menu_flag;
                        if (menu_flag) {
                            // A timeScale of 0 halts time-scaled motion and WaitForSeconds, while
                            // Update keeps running so the menu can still close.
                            Time.timeScale = 0f;
                            pause_menu.SetActive(true);
                        }
                        else {
                            Time.timeScale = 1f;
                            pause_menu.SetActive(false);
                            settings_menu.SetActive(false);
                        }
                    }
                    break;
                }
            }
        }
    }

    private bool JoystickMenuCheck(KeyCode key) {
        var names =  Input.GetJoystickNames();
        foreach (var name in names)
        {
            // Each known controller name maps to its own menu button: button 9 for one, button 7
            // for the other.
            if(name.Equals("Wireless Controller") && Input.GetKeyDown(KeyCode.JoystickButton9)){
                return true;
            }
            if(name.Equals("Controller (Xbox One For Windows)") && Input.GetKeyDown(KeyCode.JoystickButton7)) {
                return true;
            }
        }
        return false;
    }
}
