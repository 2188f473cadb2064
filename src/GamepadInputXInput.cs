/*
 * Reads up to gamepadCount XInput controllers and serves them through the GamepadInput button,
 * axis and vibration queries, which take 1-based gamepad indices. Awake builds one GamepadData per
 * pad. Update takes a fresh state snapshot per pad, and press and release edges come from
 * comparing it with the previous one. Vibration requests are only stored until LateUpdate sends
 * them, so a request made after this component's LateUpdate is sent on the next frame. OnDestroy
 * stops all motors.
 */
using UnityEngine;
using XInputDotNetPure;
using System;
using System.Linq;

public class GamepadInputXInput: GamepadInput
{
    /// <summary>
    /// Holds one pad's last two state snapshots, the vibration last sent, and the vibration
    /// requested this frame, where a value below zero means that motor had no request.
    /// </summary>
    class GamepadData
    {
        public GamepadData(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;

            //-1 means we don't know, so use the current value in LateUpdate
            newVibrationLeft = -1;
            newVibrationRight = -1;
        }

        public PlayerIndex PlayerIndex { get; private set; }

        public GamePadState CurrentState { get; private set; }
        public GamePadState PreviousState { get; private set; }

        float currentVibrationLeft;
        float currentVibrationRight;

        float newVibrationLeft;
        float newVibrationRight;

        /// <summary>
        /// Needs to run once per frame before button queries, since the down and up checks compare
        /// these two snapshots.
        /// </summary>
        public void Update()
        {
            PreviousState = CurrentState;
            CurrentState = GamePad.GetState(PlayerIndex);
        }

        /// <summary>
        /// Sends only when a motor was requested and the result differs from what was last sent; an
        /// unrequested motor keeps its value, so a left-only request of 0.5 with 0.2 and 0.4
        /// current sends 0.5 and 0.4.
        /// </summary>
        public void LateUpdate()
        {
            //nothing this frame
            if (newVibrationLeft < 0 && newVibrationRight < 0)
                return;

            //unknown left value, use current
            if (newVibrationLeft < 0)
                newVibrationLeft = currentVibrationLeft;

            //unknown right value, use current
            if (newVibrationRight < 0)
                newVibrationRight = currentVibrationRight;

            //no change, no need to update
            if (newVibrationLeft == currentVibrationLeft && newVibrationRight == currentVibrationRight)
            {
                //reset for next frame
                newVibrationLeft = -1;
                newVibrationRight = -1;
                return;
            }

            GamePad.SetVibration(PlayerIndex, newVibrationLeft, newVibrationRight);
            currentVibrationLeft = newVibrationLeft;
            currentVibrationRight = newVibrationRight;
            
            //reset for next frame
            newVibrationLeft = -1;
            newVibrationRight = -1;
        }

        /// <summary>
        /// Keeps the larger of the stored and given value per motor, so requests (0.3, 0) then
        /// (0.5, 0) in one frame leave (0.5, 0), and a negative value leaves that motor's request
        /// unchanged.
        /// </summary>
        public void SetLowestVibrationThisFrame(float left, float right)
        {
            newVibrationLeft = Mathf.Max(newVibrationLeft, left);
            newVibrationRight = Mathf.Max(newVibrationRight, right);
        }

        /// <summary>
        /// Stops both motors at once, bypassing LateUpdate, and records zero as sent so later zero
        /// requests are skipped.
        /// </summary>
        public void ClearVibration()
        {
            GamePad.SetVibration(PlayerIndex, 0, 0);
            currentVibrationLeft = 0;
            currentVibrationRight = 0;

            newVibrationLeft = -1;
            newVibrationRight = -1;
        }
    }


    [SerializeField]
    int gamepadCount = 2;

    [SerializeField]
    bool axisPrimaryYReversed;
    [SerializeField]
    bool axisSecordaryYReversed;

    GamepadData[] dataList;

    /// <summary>
    /// The cast makes slot 0 the first player's controller, slot 1 the second, and so on.
    /// </summary>
    void Awake()
    {
        dataList = new GamepadData[gamepadCount];
        for (int i = 0; i < gamepadCount; ++i)
        {
            dataList[i] = new GamepadData((PlayerIndex)i); //0 = One, 1 = Two // Setting PlayerIndex enum based on index in list
        }
    }
    void OnDestroy()
    {
        foreach (var data in dataList)
        {
            data.ClearVibration();
        }
    }

    void Update()
    {
        foreach (var data in dataList)
        {
            data.Update();
        }
    }

    void LateUpdate()
    {
        foreach (var data in dataList)
        {
            data.LateUpdate();
        }
    }

    /// <summary>
    /// Index 1 reads dataList[0]; 0 or a value above gamepadCount throws IndexOutOfRangeException.
    /// </summary>
    public override bool GetButton(int gamepadIndex, Button button)
    {
        var data = dataList[gamepadIndex - 1];
        var state = data.CurrentState;

        return IsButtonPressed(state, button);
    }
    public override bool GetButtonDown(int gamepadIndex, Button button)
    {
        var data = dataList[gamepadIndex - 1];

        // True only on the frame the button went from released to pressed between the two
        // snapshots.
        return !IsButtonPressed(data.PreviousState, button) && IsButtonPressed(data.CurrentState, button);
    }
    public override bool GetButtonUp(int gamepadIndex, Button button)
    {
        var data = dataList[gamepadIndex - 1];

        return IsButtonPressed(data.PreviousState, button) && !IsButtonPressed(data.CurrentState, button);
    }


    public override bool GetButton(Button button)
    {
        return dataList.Any(data => IsButtonPressed(data.CurrentState, button));
    }
    public override bool GetButtonDown(Button button)
    {
        // Reuses the per-pad edge checks over 1-based indices and returns true as soon as any pad
        // matches.
        for(int i = 1; i <= gamepadCount; ++i)
        {
            if (GetButtonDown(i, button))
                return true;
        }
        return false;
    }
    public override bool GetButtonUp(Button button)
    {
        for (int i = 1; i <= gamepadCount; ++i)
        {
            if (GetButtonUp(i, button))
                return true;
        }
        return false;
    }


    public override float GetAxis(int gamepadIndex, Axis axis)
    {
        var state = dataList[gamepadIndex - 1].CurrentState;

        switch (axis)
        {
            case Axis.PrimaryX:
                return state.ThumbSticks.Left.X;
            case Axis.PrimaryY:
                return state.ThumbSticks.Left.Y * (axisPrimaryYReversed ? -1 : 1);
            case Axis.SecondaryX:
                return state.ThumbSticks.Right.X;
            case Axis.SecondaryY:
                return state.ThumbSticks.Right.Y * (axisSecordaryYReversed ? -1 : 1);
            case Axis.Trigger:
                // Folds both triggers into one axis: right minus left, so equal pressure on both
                // reads 0 and the left trigger alone reads negative.
                return state.Triggers.Right - state.Triggers.Left;
            default:
                throw new NotImplementedException(axis.ToString());
        }
    }
    /// <summary>
    /// LeftBack and RightBack map to the shoulder buttons; any other button value throws.
    /// </summary>
    bool IsButtonPressed(GamePadState state, Button button)
    {
        switch (button)
        {
            case Button.A:
                return state.Buttons.A == ButtonState.Pressed ;
            case Button.B:
                return state.Buttons.B == ButtonState.Pressed ;
            case Button.X:
                return state.Buttons.X == ButtonState.Pressed ;
            case Button.Y:
                return state.Buttons.Y == ButtonState.Pressed ;
            case Button.Start:
                return state.Buttons.Start == ButtonState.Pressed ;
            case Button.Back:
                return state.Buttons.Back == ButtonState.Pressed ;
            case Button.LeftBack:
                return state.Buttons.LeftShoulder == ButtonState.Pressed ;
            case Button.RightBack:
                return state.Buttons.RightShoulder == ButtonState.Pressed ;
            default:
                throw new NotImplementedException(button.ToString());
        }
    }

    public override void SetLowestVibrationThisFrame(int gamepadIndex, float left, float right)
    {
        dataList[gamepadIndex - 1].SetLowestVibrationThisFrame(left, right);
    }
}
