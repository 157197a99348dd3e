using UnityEngine;
using ControlFreak2;

/// <summary>
/// Reads Control Freak 2 sticks and buttons once per frame into static properties, so any script
/// can poll them without holding a reference. Because they are static, every instance writes the
/// same values.
/// </summary>
public class InputController : MonoBehaviour {

    // input controller variables
    public bool debugMode;

    // variable inputs
    [Header("Variable Axis")]
    public string leftHorizontalAxisName = "Horizontal";
    /// <summary>
    /// Each axis and button name must match a name in the Control Freak 2 input setup, because
    /// GetAxis and GetButton look them up by that string.
    /// </summary>
    public string leftVerticalAxisName = "Vertical";
    public string rightHorizontalAxisName = "Right Horizontal";
    public string rightVerticalAxisName = "Right Vertical";

    // button inputs
    [Header("Button Axis")]
    public string button0Name = "Button0";
    public string button1Name = "Button1";
    public string button2Name = "Button2";
    public string button3Name = "Button3";
    public string button4Name = "Button4";
    public string button5Name = "Button5";
    public string button6Name = "Button6";
    public string button7Name = "Button7";
    public string button8Name = "Button8";
    public string button9Name = "Button9";

    // variable inputs
    public static float leftHorizontalAxis { get; protected set; }
    public static float leftVerticalAxis { get; protected set; }
    // variable inputs
    public static float rightHorizontalAxis { get; protected set; }
    public static float rightVerticalAxis { get; protected set; }

    //// Controller Buttons ////

    // map 0 button isHold
    public static bool button0 { get; protected set; }
    // map 1 button isHold
    public static bool button1 { get; protected set; }
    // map 2 button isHold
    public static bool button2 { get; protected set; }
    // map 3 button isHold
    public static bool button3 { get; protected set; }
    // map 4 button isHold
    public static bool button4 { get; protected set; }
    // map 5 button isHold
    public static bool button5 { get; protected set; }
    // map 6 button isHold
    public static bool button6 { get; protected set; }
    // map 7 button isHold
    public static bool button7 { get; protected set; }
    // map 8 button isHold
    public static bool button8 { get; protected set; }
    // map 9 button isHold
    public static bool button9 { get; protected set; }

    // map 0 button down
    public static bool button0Down { get; protected set; }
    // map 1 button down
    public static bool button1Down { get; protected set; }
    // map 2 button down
    public static bool button2Down { get; protected set; }
    // map 3 button down
    public static bool button3Down { get; protected set; }
    // map 4 button down
    public static bool button4Down { get; protected set; }
    // map 5 button down
    public static bool button5Down { get; protected set; }
    // map 6 button down
    public static bool button6Down { get; protected set; }
    // map 7 button down
    public static bool button7Down { get; protected set; }
    // map 8 button down
    public static bool button8Down { get; protected set; }
    // map 9 button down
    public static bool button9Down { get; protected set; }

    // map 0 button up
    public static bool button0Up { get; protected set; }
    // map 1 button up
    public static bool button1Up { get; protected set; }
    // map 2 button up
    public static bool button2Up { get; protected set; }
    // map 3 button up
    public static bool button3Up { get; protected set; }
    // map 4 button up
    public static bool button4Up { get; protected set; }
    // map 5 button up
    public static bool button5Up { get; protected set; }
    // map 6 button up
    public static bool button6Up { get; protected set; }
    // map 7 button up
    public static bool button7Up { get; protected set; }
    // map 8 button up
    public static bool button8Up { get; protected set; }
    // map 9 button up
    public static bool button9Up { get; protected set; }

    //// UI Releated Buttons ////

    // submit button
    public static bool submitButtonDown { get; protected set; }
    // cancel button
    public static bool cancelButtonDown { get; protected set; }

    // check to see if a ctrl button is held
    public static bool ctrlButtonDown { get; protected set; }

    // update axis and button inputs
    private void Update() {
        // check action keyhelds
        CheckActionKeyhelds();
        // check axis inputs
        CheckAxisInputs();
        // reset button up and down
        ResetButtonUpDownStates();
        // check button inputs
        CheckButtonInputs();
        // check ui inputs
        CheckUIInputs();
    }

    // check action keyheld inputs
    private static void CheckActionKeyhelds() {
        // toggle ctrl button if l-ctrl r-ctrl l-cmd r-cmd is held
        if (CF2Input.GetKey(KeyCode.LeftControl) || CF2Input.GetKey(KeyCode.RightControl) || CF2Input.GetKey(KeyCode.LeftCommand) || CF2Input.GetKey(KeyCode.RightCommand)) {
            // Left or right Ctrl or Command counts. The flag stays true every frame the key is
            // held, not only on the first frame.
            ctrlButtonDown = true;
        }
        // otherwise disable
        else {
            ctrlButtonDown = false;
        }
    }

    // check axis inputs
    private void CheckAxisInputs() {
        // get left axis inputs
        leftHorizontalAxis = CF2Input.GetAxis(leftHorizontalAxisName);
        // Axes are sampled fresh each frame rather than latched, so a released stick reads its
        // resting value on the next frame.
        leftVerticalAxis = CF2Input.GetAxis(leftVerticalAxisName);
        // get right axis inputs
        rightHorizontalAxis = CF2Input.GetAxis(rightHorizontalAxisName);
        rightVerticalAxis = CF2Input.GetAxis(rightVerticalAxisName);
    }

    // check button input is held
    protected void CheckButtonInputs() {
        // get buttondown inputs
        button0Down = CF2Input.GetButtonDown(button0Name);
        // Down flags are true only in the frame the button went down. Scripts that run before this
        // Update in a frame still see the previous frame's values.
        if(debugMode && button0Down) {
            Debug.Log(button0Down);
        }
        button1Down = CF2Input.GetButtonDown(button1Name);
        if (debugMode && button1Down) {
            Debug.Log(button1Down);
        }
        button2Down = CF2Input.GetButtonDown(button2Name);
        if (debugMode && button2Down) {
            Debug.Log(button2Down);
        }
        button3Down = CF2Input.GetButtonDown(button3Name);
        if (debugMode && button3Down) {
            Debug.Log(button3Down);
        }
        button4Down = CF2Input.GetButtonDown(button4Name);
        if (debugMode && button4Down) {
            Debug.Log(button4Down);
        }
        button5Down = CF2Input.GetButtonDown(button5Name);
        if (debugMode && button5Down) {
            Debug.Log(button5Down);
        }
        button6Down = CF2Input.GetButtonDown(button6Name);
        if (debugMode && button6Down) {
            Debug.Log(button6Down);
        }
        button7Down = CF2Input.GetButtonDown(button7Name);
        if (debugMode && button7Down) {
            Debug.Log(button7Down);
        }
        button8Down = CF2Input.GetButtonDown(button8Name);
        if (debugMode && button8Down) {
            Debug.Log(button8Down);
        }
        button9Down = CF2Input.GetButtonDown(button9Name);
        if (debugMode && button9Down) {
            Debug.Log(button9Down);
        }

        // get button input held
        button0 = CF2Input.GetButton(button0Name);
        // Held stays true every frame while pressed, including the frame that also reports Down.
        button1 = CF2Input.GetButton(button1Name);
        button2 = CF2Input.GetButton(button2Name);
        button3 = CF2Input.GetButton(button3Name);
        button4 = CF2Input.GetButton(button4Name);
        button5 = CF2Input.GetButton(button5Name);
        button6 = CF2Input.GetButton(button6Name);
        button7 = CF2Input.GetButton(button7Name);
        button8 = CF2Input.GetButton(button8Name);
        button9 = CF2Input.GetButton(button9Name);

        // get button input up
        button0Up = CF2Input.GetButtonUp(button0Name);
        // Up is true only in the frame the button was released.
        button1Up = CF2Input.GetButtonUp(button1Name);
        button2Up = CF2Input.GetButtonUp(button2Name);
        button3Up = CF2Input.GetButtonUp(button3Name);
        button4Up = CF2Input.GetButtonUp(button4Name);
        button5Up = CF2Input.GetButtonUp(button5Name);
        button6Up = CF2Input.GetButtonUp(button6Name);
        button7Up = CF2Input.GetButtonUp(button7Name);
        button8Up = CF2Input.GetButtonUp(button8Name);
        button9Up = CF2Input.GetButtonUp(button9Name);
    }

    // reset the button down and up
    private static void ResetButtonUpDownStates() {

        // reset button down inputs
        button0Down = false;
        // Every Down and Up flag is cleared here before CheckButtonInputs assigns it again in the
        // same Update.
        button1Down = false;
        button2Down = false;
        button3Down = false;
        button4Down = false;
        button5Down = false;
        button6Down = false;
        button7Down = false;
        button8Down = false;
        button9Down = false;

        // reset button up inputs
        button0Up = false;
        button1Up = false;
        button2Up = false;
        button3Up = false;
        button4Up = false;
        button5Up = false;
        button6Up = false;
        button7Up = false;
        button8Up = false;
        button9Up = false;
    }

    // check ui input keydown
    private static void CheckUIKeydowns() {
        // check cancel buttondown
        cancelButtonDown = CF2Input.GetButtonDown("Cancel");
        // Submit and Cancel use fixed names, not configurable fields like the other buttons.
        submitButtonDown = CF2Input.GetButtonDown("Submit");
    }

    // check ui inputs
    private static void CheckUIInputs() {
        // check ui button inputs
        CheckUIKeydowns();
    }
}
