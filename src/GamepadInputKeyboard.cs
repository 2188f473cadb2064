/*
 * Emulates gamepads on the keyboard. Each pad number has a KeyboardAssignment of key codes and
 * input axis names set in the inspector, and a separate assignment answers the queries that name
 * no pad. Awake turns every assignment into lookup dictionaries, so no query may run before it.
 * Pad numbers start at 1, so pad 1 reads element 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamepadInputKeyboard : GamepadInput
{
    [SerializeField]
    KeyboardAssignment keyboardAssignmentNoSpecificGamepad;

    [SerializeField]
    KeyboardAssignment[] keyboardAssignmentGamepads = new KeyboardAssignment[2];
    
    void Awake()
    {
        foreach (var keyboardAssignmentPlayer in keyboardAssignmentGamepads)
            keyboardAssignmentPlayer.Initialize();

        keyboardAssignmentNoSpecificGamepad.Initialize();
    }

    #region implemented abstract members of Gamepad
    public override bool GetButton(int gamepadIndex, GamepadInput.Button button)
    {
        // Subtracting 1 maps pad 1 to element 0. The lookup cannot miss a button, because
        // Initialize fills all eight.
        return Input.GetKey(keyboardAssignmentGamepads[gamepadIndex - 1].buttonToKeyCode[button]);
    }

    public override bool GetButtonDown(int gamepadIndex, GamepadInput.Button button)
    {
        return Input.GetKeyDown(keyboardAssignmentGamepads[gamepadIndex - 1].buttonToKeyCode[button]);
    }

    public override bool GetButtonUp(int gamepadIndex, GamepadInput.Button button)
    {
        return Input.GetKeyUp(keyboardAssignmentGamepads[gamepadIndex - 1].buttonToKeyCode[button]);
    }

    public override bool GetButton(GamepadInput.Button button)
    {
        return Input.GetKey(keyboardAssignmentNoSpecificGamepad.buttonToKeyCode[button]);
    }

    public override bool GetButtonDown(GamepadInput.Button button)
    {
        return Input.GetKeyDown(keyboardAssignmentNoSpecificGamepad.buttonToKeyCode[button]);
    }

    public override bool GetButtonUp(GamepadInput.Button button)
    {
        return Input.GetKeyUp(keyboardAssignmentNoSpecificGamepad.buttonToKeyCode[button]);
    }

    public override float GetAxis(int gamepadIndex, GamepadInput.Axis axis)
    {
        var axisName = keyboardAssignmentGamepads[gamepadIndex - 1].axisToName[axis];
        // An empty axis name means this pad has no such axis, so 0 is returned instead of querying
        // Input.GetAxis with an empty name.
        return axisName.Length == 0 ? 0 : Input.GetAxis(axisName);
    }

    /// <summary>
    /// Vibration requests are ignored.
    /// </summary>
    public override void SetLowestVibrationThisFrame(int gamepadIndex, float left, float right)
    {

    }
    #endregion

    [System.Serializable]
    class KeyboardAssignment
    {
        [SerializeField]
        KeyCode buttonA;
        
        [SerializeField]
        KeyCode buttonB;
        
        [SerializeField]
        KeyCode buttonX;
        
        [SerializeField]
        KeyCode buttonY;
        
        [SerializeField]
        KeyCode buttonLeftBack;
        
        [SerializeField]
        KeyCode buttonRightBack;
        
        [SerializeField]
        KeyCode buttonBack;
        
        [SerializeField]
        KeyCode buttonStart;

        [SerializeField]
        string axisPrimaryX;

        [SerializeField]
        string axisPrimaryY;

        [SerializeField]
        string axisSecondaryX;

        [SerializeField]
        string axisSecondaryY;

        [SerializeField]
        string axisTrigger;

        public Dictionary<GamepadInput.Button, KeyCode> buttonToKeyCode { get; private set; }
        public Dictionary<GamepadInput.Axis, string> axisToName { get; private set; }
        
        /// <summary>
        /// Rebuilds both dictionaries from scratch and covers every Button and Axis value, so a
        /// lookup by any enum member succeeds. Buttons left unassigned keep KeyCode.None.
        /// </summary>
        public void Initialize()
        {
            buttonToKeyCode = new Dictionary<GamepadInput.Button, KeyCode>();
            axisToName = new Dictionary<GamepadInput.Axis, string>();

            buttonToKeyCode[GamepadInput.Button.A] = buttonA;
            buttonToKeyCode[GamepadInput.Button.B] = buttonB;
            buttonToKeyCode[GamepadInput.Button.X] = buttonX;
            buttonToKeyCode[GamepadInput.Button.Y] = buttonY;
            buttonToKeyCode[GamepadInput.Button.Start] = buttonStart;
            buttonToKeyCode[GamepadInput.Button.Back] = buttonBack;
            buttonToKeyCode[GamepadInput.Button.LeftBack] = buttonLeftBack;
            buttonToKeyCode[GamepadInput.Button.RightBack] = buttonRightBack;

            axisToName[GamepadInput.Axis.PrimaryX] = axisPrimaryX;
            axisToName[GamepadInput.Axis.PrimaryY] = axisPrimaryY;
            axisToName[GamepadInput.Axis.SecondaryX] = axisSecondaryX;
            axisToName[GamepadInput.Axis.SecondaryY] = axisSecondaryY;
            axisToName[GamepadInput.Axis.Trigger] = axisTrigger;
        }
    }
}
