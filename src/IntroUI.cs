/*
 * Toggles a button-layout editing mode. Turning it on shows the settings panel, shows the
 * on-screen buttons through ButtonManager only when the active scene is named Intro, and then
 * enters drag mode. Drag mode activates the drag handles and disables the joystick and A button
 * components, and turning the mode off reverses each step. The two bool fields guard every on/off
 * method, so a repeated call changes nothing.
 */
using UnityEngine;

public class IntroUI : MonoBehaviour {

    public GameObject ButtonSettingPanel;
    public bool isButtoninterfaceOn;
    public bool isButtonDragOn;


    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Takes no argument, so one handler can switch the mode in either direction.
    /// </summary>
    public void ChangeinterfaceState() {
        if (isButtoninterfaceOn)
        {
            ButtonInterfaceOff();
        }
        else {
            ButtonInterfaceOn();
        }
    }

    public void ButtonInterfaceOn()
    {
        if (!isButtoninterfaceOn)
        {
            isButtoninterfaceOn = true;
            if (GameManager.GetInstance.acticeSceneName() == "Intro")
            {
                ButtonManager.GetInstance.ButtonAppear();
            }
            ButtonSettingPanel.SetActive(true);
            ButtonDragOn();
        }
    }
    public void ButtonInterfaceOff()
    {
        if (isButtoninterfaceOn)
        {
            isButtoninterfaceOn = false;
            if (GameManager.GetInstance.acticeSceneName() == "Intro")
            {
                ButtonManager.GetInstance.HideButton();
            }
            ButtonSettingPanel.SetActive(false);
            ButtonDragOff();
        }
    }

    public void ButtonDragOn() {
        if (!isButtonDragOn)
        {
            isButtonDragOn = true;
            ButtonManager.GetInstance.AButtonDragButton.SetActive(true);
            // The joystick drag handle appears only when ButtonManager is not dynamic, but
            // ButtonDragOff hides it in either case.
            if (!ButtonManager.GetInstance.isDynamic)
            {
                ButtonManager.GetInstance.myJoyDragButton.SetActive(true);
            }
            ButtonManager.GetInstance.myJoy.enabled = false;
            ButtonManager.GetInstance.AButton.enabled = false;

           
        }
    }
    public void ButtonDragOff()
    {
        if (isButtonDragOn)
        {
            isButtonDragOn = false;
            ButtonManager.GetInstance.AButtonDragButton.SetActive(false);
            ButtonManager.GetInstance.myJoyDragButton.SetActive(false);

            ButtonManager.GetInstance.myJoy.enabled = true;
            ButtonManager.GetInstance.AButton.enabled = true;
        }
    }
}
