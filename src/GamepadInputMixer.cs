/*
 * Combines several gamepad input sources into one. A button counts as held, pressed or released
 * when any source reports it. An axis takes the first non-zero reading in list order, and
 * vibration requests go to every source. Initialize must be called before any query or Add, since
 * it creates the list.
 */
using System.Collections.Generic;
using System.Linq;

public class GamepadInputMixer : GamepadInput
{
    List<GamepadInput> gamepadInputs;

    public void Initialize(params GamepadInput[] gamepadInputs)
    {
        // Copies the array into a new list, so Add does not change the caller's array.
        this.gamepadInputs = gamepadInputs.ToList();
    }

    public void Add(GamepadInput gamepadInput)
    {
        gamepadInputs.Add(gamepadInput);
    }

    public override bool GetButton(int gamepadIndex, Button button)
    {
        return gamepadInputs.Any(gamepadInput => gamepadInput.GetButton(gamepadIndex, button));
    }

    public override bool GetButtonDown(int gamepadIndex, Button button)
    {
        return gamepadInputs.Any(gamepadInput => gamepadInput.GetButtonDown(gamepadIndex, button));
    }

    public override bool GetButtonUp(int gamepadIndex, Button button)
    {
        return gamepadInputs.Any(gamepadInput => gamepadInput.GetButtonUp(gamepadIndex, button));
    }

    public override bool GetButton(Button button)
    {
        return gamepadInputs.Any(gamepadInput => gamepadInput.GetButton(button));
    }

    public override bool GetButtonDown(Button button)
    {
        return gamepadInputs.Any(gamepadInput => gamepadInput.GetButtonDown(button));
    }

    public override bool GetButtonUp(Button button)
    {
        return gamepadInputs.Any(gamepadInput => gamepadInput.GetButtonUp(button));
    }

    public override float GetAxis(int gamepadIndex, Axis axis)
    {
        // FirstOrDefault yields 0 when every source reads 0 or there are no sources. For example,
        // readings 0, -0.4 and 0.7 give -0.4.
        return gamepadInputs.Select(gamepadInput => gamepadInput.GetAxis(gamepadIndex, axis)).FirstOrDefault(result => result != 0);
    }

    public override void SetLowestVibrationThisFrame(int gamepadIndex, float left, float right)
    {
        foreach(var gamepadInput in gamepadInputs)
            gamepadInput.SetLowestVibrationThisFrame(gamepadIndex, left, right);
    }
}
