/*
 * Device stand-in for the XInput gamepad library (XInputDotNetPure): GetState answers the state
 * that the host fed for that pad (none connected and nothing pressed by default), and
 * SetVibration keeps each request for the host to read.
 */
using System.Collections.Generic;

namespace XInputDotNetPure
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }

    public enum ButtonState
    {
        Released,
        Pressed
    }

    public struct GamePadButtons
    {
        public ButtonState A, B, X, Y, Start, Back, LeftShoulder, RightShoulder;
    }

    public struct StickValue
    {
        public float X, Y;

        public StickValue(float x, float y) { X = x; Y = y; }
    }

    public struct GamePadThumbSticks
    {
        public StickValue Left, Right;
    }

    public struct GamePadTriggers
    {
        public float Left, Right;
    }

    public struct GamePadState
    {
        public GamePadButtons Buttons;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;
    }

    public static class GamePad
    {
        private static readonly Dictionary<PlayerIndex, GamePadState> states = new Dictionary<PlayerIndex, GamePadState>();

        /// <summary>Every vibration request, in order, for the host to read.</summary>
        public static List<(PlayerIndex playerIndex, float left, float right)> Vibrations { get; } = new List<(PlayerIndex, float, float)>();

        public static GamePadState GetState(PlayerIndex playerIndex) => states.TryGetValue(playerIndex, out var state) ? state : default;

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor) => Vibrations.Add((playerIndex, leftMotor, rightMotor));

        /// <summary>For the host: the state that the pad reports from now on.</summary>
        public static void SetState(PlayerIndex playerIndex, GamePadState state) => states[playerIndex] = state;

        internal static void Reset()
        {
            states.Clear();
            Vibrations.Clear();
        }
    }
}
