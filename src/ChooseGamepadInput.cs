/*
 * Builds the game's single input source at startup. It instantiates the gamepad input prefabs for
 * this platform, or the defaults, then adds the shared ones and, in debug builds, the debug ones,
 * and exposes the result through GamepadInput. A single source is used directly. Any other count
 * is wrapped in a GamepadInputMixer added to this object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ChooseGamepadInput : SingletonMonoBehaviour<ChooseGamepadInput>
{
    [SerializeField]
    GamepadInput[] windowsNativePrefabs;

    [SerializeField]
    GamepadInput[] osxPrefabs;

    [SerializeField]
    GamepadInput[] defaultInputPrefabs;

    [SerializeField]
    GamepadInput[] sharedInputPrefabs;

    [SerializeField]
    GamepadInput[] debugInputPrefabs;
    
    public GamepadInput GamepadInput { get; set; }

    void Awake()
    {
        var inputs = new List<GamepadInput>();

        switch(Application.platform)
        {
            case RuntimePlatform.OSXDashboardPlayer:
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXWebPlayer:
                inputs.AddRange(osxPrefabs);
                break;
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.WindowsPlayer:
                inputs.AddRange(windowsNativePrefabs);
                break;
        }

        // Catches platforms outside the switch, and also a matched platform whose prefab array is
        // empty.
        if (inputs.Count == 0)
            inputs.AddRange(defaultInputPrefabs);

        inputs.AddRange(sharedInputPrefabs);

        var gamepadInputs = new List<GamepadInput>();

        foreach(var input in inputs)
        {
            var inputObject = (GameObject)Instantiate(input.gameObject);
            gamepadInputs.Add(inputObject.GetComponent<GamepadInput>());
        }

        if(Debug.isDebugBuild)
        {
            foreach (var input in debugInputPrefabs)
            {
                var inputObject = (GameObject)Instantiate(input.gameObject);
                gamepadInputs.Add(inputObject.GetComponent<GamepadInput>());
            }
        }

        if (gamepadInputs.Count == 1)
            GamepadInput = gamepadInputs[0];
        else
        {
            // With zero sources the mixer is empty and reports nothing pressed.
            var gamepadInputMixer = gameObject.AddComponent<GamepadInputMixer>();
            gamepadInputMixer.Initialize(gamepadInputs.ToArray());
            GamepadInput = gamepadInputMixer;
        }
    }
}
