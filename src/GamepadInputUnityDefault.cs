/*
 * Reads real joysticks through Unity's legacy input manager. Each abstract button maps to a
 * joystick button number and each axis to a numbered input axis, all set in the inspector. Awake
 * builds the lookup dictionaries and the per-axis reversal flags, so no query may run before it.
 * The trigger can also be the sum of two axes.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamepadInputUnityDefault : GamepadInput
{
    [SerializeField]
    bool axisPrimaryYReversed = true;

    [SerializeField]
    bool axisSecordaryYReversed = true;

    [SerializeField]
    int buttonA;

    [SerializeField]
    int buttonB;

    [SerializeField]
    int buttonX;

    [SerializeField]
    int buttonY;

    [SerializeField]
    int buttonLeftBack;

    [SerializeField]
    int buttonRightBack;

    [SerializeField]
    int buttonBack;

    [SerializeField]
    int buttonStart;

    [SerializeField]
    int axisPrimaryX;

    [SerializeField]
    int axisPrimaryY;

    [SerializeField]
    int axisSecondaryX;

    [SerializeField]
    int axisSecondaryY;

    [SerializeField]
    int axisTrigger;

    /// <summary>
    /// A value of -1 turns the second trigger axis off. Any value from 0 up is added to the trigger
    /// reading.
    /// </summary>
    [SerializeField]
    int axisTriggerSecondary = -1;

    [SerializeField]
    bool axisTriggerReversed;

    [SerializeField]
    bool axisTriggerSecondaryReversed;

    Dictionary<Button, int> buttonToIndex;
    Dictionary<Axis, int> axisToIndex;
    Dictionary<Axis, bool> axisReversed;

    void Awake()
    {
        buttonToIndex = new Dictionary<GamepadInput.Button, int>();
        axisToIndex = new Dictionary<GamepadInput.Axis, int>();
        axisReversed = new Dictionary<GamepadInput.Axis, bool>();

        buttonToIndex[GamepadInput.Button.A] = buttonA;
        buttonToIndex[GamepadInput.Button.B] = buttonB;
        buttonToIndex[GamepadInput.Button.X] = buttonX;
        buttonToIndex[GamepadInput.Button.Y] = buttonY;
        buttonToIndex[GamepadInput.Button.Start] = buttonStart;
        buttonToIndex[GamepadInput.Button.Back] = buttonBack;
        buttonToIndex[GamepadInput.Button.LeftBack] = buttonLeftBack;
        buttonToIndex[GamepadInput.Button.RightBack] = buttonRightBack;

        axisToIndex[GamepadInput.Axis.PrimaryX] = axisPrimaryX;
        axisToIndex[GamepadInput.Axis.PrimaryY] = axisPrimaryY;
        axisToIndex[GamepadInput.Axis.SecondaryX] = axisSecondaryX;
        axisToIndex[GamepadInput.Axis.SecondaryY] = axisSecondaryY;
        axisToIndex[GamepadInput.Axis.Trigger] = axisTrigger;

        // Horizontal axes are never reversed. Only the Y axes and the trigger take flags from the
        // inspector.
        axisReversed[GamepadInput.Axis.PrimaryX] = false;
        axisReversed[GamepadInput.Axis.PrimaryY] = axisPrimaryYReversed;
        axisReversed[GamepadInput.Axis.SecondaryX] = false;
        axisReversed[GamepadInput.Axis.SecondaryY] = axisSecordaryYReversed;
        axisReversed[GamepadInput.Axis.Trigger] = axisTriggerReversed;
    }

    #region implemented abstract members of Gamepad
    public override bool GetButton(int gamepadIndex, Button button)
    {
        // Builds a key name such as "joystick 2 button 3" for pad 2 and button number 3. So
        // gamepadIndex is the joystick number Unity assigns, which starts at 1.
        return Input.GetKey("joystick " + gamepadIndex + " button " + buttonToIndex[button]);
    }

    public override bool GetButtonDown(int gamepadIndex, Button button)
    {
        return Input.GetKeyDown("joystick " + gamepadIndex + " button " + buttonToIndex[button]);
    }

    public override bool GetButtonUp(int gamepadIndex, Button button)
    {
        return Input.GetKeyUp("joystick " + gamepadIndex + " button " + buttonToIndex[button]);
    }

    public override bool GetButton(Button button)
    {
        // Without a pad number, "joystick button N" matches that button on any connected joystick.
        return Input.GetKey("joystick button " + buttonToIndex[button]);
    }

    public override bool GetButtonDown(Button button)
    {
        return Input.GetKeyDown("joystick button " + buttonToIndex[button]);
    }

    public override bool GetButtonUp(Button button)
    {
        return Input.GetKeyUp("joystick button " + buttonToIndex[button]);
    }

    public override float GetAxis(int gamepadIndex, Axis axis)
    {
        // Axis names take the form axis{pad}_{number}. For example, pad 2 with axis 3 reads
        // "axis2_3", which must exist in the input manager or Input.GetAxis throws.
        var result = Input.GetAxis("axis" + gamepadIndex + "_" + axisToIndex[axis]);

        if (axisReversed[axis])
            result = -result;

        // With a second trigger axis, each reading is negated by its own flag and the two are
        // summed. For example, 0.8 plus a reversed 0.3 gives 0.5.
        if(axis == Axis.Trigger && axisTriggerSecondary > -1)
        {
            var result2 = Input.GetAxis("axis" + gamepadIndex + "_" + axisTriggerSecondary);

            if (axisTriggerSecondaryReversed)
                result2 = -result2;
            
            result += result2;
        }
        
        return result;
    }

    /// <summary>
    /// Vibration requests are ignored.
    /// </summary>
    public override void SetLowestVibrationThisFrame(int gamepadIndex, float left, float right)
    {

    }
    #endregion
}
