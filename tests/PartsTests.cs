/*
 * Tests single components and helpers in an empty scene: gamepad readers, the mixer and platform
 * chooser, GUI buttons and fading texts, slow motion, screen shake, A*, mesh builders and colour
 * cyclers. Add builds each component on an inactive object, so fields set by reflection are in
 * place before activation wakes it. Input goes in through EngineHost or GamePad.SetState, and time
 * moves with EngineHost.Frame or Frames. The assembly attribute stops parallel test runs, because
 * these tests share static engine state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Pathfinding;
using UnityEngine;
using XInputDotNetPure;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PartsTests : EngineTest
{
    public PartsTests()
    {
        OpenEmptyScene();
    }

    /// <summary>Adds the component to a new object (or prefab), lets the test set its fields as the inspector would, then wakes it.</summary>
    private static T Add<T>(Action<T> setup = null, bool prefab = false) where T : Component
    {
        // Setup runs while the object is inactive. Prefab objects are marked before activation
        // because ChooseGamepadInput receives them as prefabs.
        var gameObject = new GameObject(typeof(T).Name);
        gameObject.SetActive(false);
        var component = gameObject.AddComponent<T>();
        setup?.Invoke(component);
        if (prefab)
            EngineHost.MarkPrefab(gameObject);
        gameObject.SetActive(true);
        return component;
    }

    /// <summary>
    /// Element 0 of keyboardAssignmentGamepads is pad 1. Space becomes its A, and the Horizontal
    /// axis becomes its PrimaryX.
    /// </summary>
    private static void SpaceIsButtonAOfPadOne(GamepadInputKeyboard keyboard)
    {
        var padOne = ((Array)Get(keyboard, "keyboardAssignmentGamepads")).GetValue(0);
        Set(padOne, "buttonA", KeyCode.Space);
        Set(padOne, "axisPrimaryX", "Horizontal");
    }

    [Fact]
    public void KeyboardPadsReadTheirKeysAndAxes()
    {
        var keyboard = Add<GamepadInputKeyboard>(k =>
        {
            SpaceIsButtonAOfPadOne(k);
            Set(((Array)Get(k, "keyboardAssignmentGamepads")).GetValue(1), "buttonA", KeyCode.Return);
            Set(Get(k, "keyboardAssignmentNoSpecificGamepad"), "buttonB", KeyCode.X);
        });
        EngineHost.HoldKeys(new[] { KeyCode.Space, KeyCode.RightArrow, KeyCode.X });
        EngineHost.Frame();

        // Pad 1's A is held and newly down, but pad 2's A is not. The pad-less B follows X, while
        // the pad-less A stays false even though pad 1's A is held.
        Assert.True(keyboard.GetButton(1, GamepadInput.Button.A));
        Assert.True(keyboard.GetButtonDown(1, GamepadInput.Button.A));
        Assert.False(keyboard.GetButton(2, GamepadInput.Button.A));
        Assert.True(keyboard.GetButtonDown(GamepadInput.Button.B));
        Assert.False(keyboard.GetButton(GamepadInput.Button.A));
        // RightArrow drives Horizontal to 1; PrimaryY was never set and reads 0.
        Assert.Equal(1, keyboard.GetAxis(1, GamepadInput.Axis.PrimaryX));
        Assert.Equal(0, keyboard.GetAxis(1, GamepadInput.Axis.PrimaryY));

        EngineHost.HoldKeys(new KeyCode[0]);
        EngineHost.Frame();
        Assert.True(keyboard.GetButtonUp(1, GamepadInput.Button.A));
        Assert.True(keyboard.GetButtonUp(GamepadInput.Button.B));
    }

    [Fact]
    public void JoysticksReadNamedButtonsAndReversedAxes()
    {
        var pad = Add<GamepadInputUnityDefault>(p =>
        {
            // Joystick input uses engine names: joystick 2 button 3, and axis2_N for axis N of pad
            // 2.
            Set(p, "buttonA", 3);
            Set(p, "axisPrimaryY", 2);
            Set(p, "axisTrigger", 5);
            Set(p, "axisTriggerSecondary", 6);
            Set(p, "axisTriggerSecondaryReversed", true);
        });
        EngineHost.HoldJoystickButtons("joystick 2 button 3");
        EngineHost.SetJoystickAxis("axis2_0", 0.25f);
        EngineHost.SetJoystickAxis("axis2_2", 0.5f);
        EngineHost.SetJoystickAxis("axis2_5", 0.8f);
        EngineHost.SetJoystickAxis("axis2_6", 0.3f);
        EngineHost.Frame();

        Assert.True(pad.GetButton(2, GamepadInput.Button.A));
        Assert.True(pad.GetButtonDown(2, GamepadInput.Button.A));
        Assert.False(pad.GetButton(1, GamepadInput.Button.A));
        Assert.True(pad.GetButtonDown(GamepadInput.Button.A));
        // PrimaryX is unset and reads axis 0. PrimaryY turns 0.5 into -0.5 without a reversed
        // flag. For Trigger, 0.8 from axis 5 plus the reversed 0.3 from axis 6 gives 0.5.
        Assert.Equal(0.25f, pad.GetAxis(2, GamepadInput.Axis.PrimaryX));
        Assert.Equal(-0.5f, pad.GetAxis(2, GamepadInput.Axis.PrimaryY));
        Assert.Equal(0.5f, pad.GetAxis(2, GamepadInput.Axis.Trigger), 4);

        EngineHost.HoldJoystickButtons();
        EngineHost.Frame();
        Assert.True(pad.GetButtonUp(2, GamepadInput.Button.A));
        Assert.True(pad.GetButtonUp(GamepadInput.Button.A));
    }

    [Fact]
    public void XInputPadsReportEdgesAxesAndOneVibrationAFrame()
    {
        var pad = Add<GamepadInputXInput>(p => Set(p, "axisPrimaryYReversed", true));
        GamePad.SetState(PlayerIndex.Two, new GamePadState
        {
            Buttons = new GamePadButtons { A = ButtonState.Pressed },
            ThumbSticks = new GamePadThumbSticks { Left = new StickValue(0.2f, 0.4f) },
            Triggers = new GamePadTriggers { Left = 0.25f, Right = 1 }
        });
        EngineHost.Frame();

        Assert.True(pad.GetButton(2, GamepadInput.Button.A));
        Assert.True(pad.GetButtonDown(2, GamepadInput.Button.A));
        Assert.True(pad.GetButton(GamepadInput.Button.A));
        Assert.True(pad.GetButtonDown(GamepadInput.Button.A));
        Assert.False(pad.GetButton(1, GamepadInput.Button.A));
        // Y is reversed to -0.4, and Trigger is right minus left, so 1 - 0.25 = 0.75.
        Assert.Equal(0.2f, pad.GetAxis(2, GamepadInput.Axis.PrimaryX));
        Assert.Equal(-0.4f, pad.GetAxis(2, GamepadInput.Axis.PrimaryY));
        Assert.Equal(0.75f, pad.GetAxis(2, GamepadInput.Axis.Trigger));
        // The down edge lasts one frame; resetting the state to default gives the up edge.
        EngineHost.Frame();
        Assert.False(pad.GetButtonDown(2, GamepadInput.Button.A));
        GamePad.SetState(PlayerIndex.Two, default);
        EngineHost.Frame();
        Assert.True(pad.GetButtonUp(2, GamepadInput.Button.A));
        Assert.True(pad.GetButtonUp(GamepadInput.Button.A));

        // The larger value per motor from the first two calls is 0.5 and 0.8, the same as the
        // third call. After both frames GamePad.Vibrations holds that pair for One just once.
        pad.SetLowestVibrationThisFrame(1, 0.3f, 0.8f);
        pad.SetLowestVibrationThisFrame(1, 0.5f, 0.2f);
        EngineHost.Frame();
        pad.SetLowestVibrationThisFrame(1, 0.5f, 0.8f);
        EngineHost.Frame();
        Assert.Equal(new[] { (PlayerIndex.One, 0.5f, 0.8f) }, GamePad.Vibrations);

        // Destroying the reader adds zero vibration for One and Two, and nothing for Three or
        // Four.
        Object.Destroy(pad.gameObject);
        EngineHost.Frame();
        Assert.Equal(new[] { (PlayerIndex.One, 0.5f, 0.8f), (PlayerIndex.One, 0f, 0f), (PlayerIndex.Two, 0f, 0f) }, GamePad.Vibrations);
    }

    [Fact]
    public void MixerCombinesItsSources()
    {
        var keyboard = Add<GamepadInputKeyboard>(SpaceIsButtonAOfPadOne);
        var xInput = Add<GamepadInputXInput>();
        var mixer = Add<GamepadInputMixer>();
        mixer.Initialize(keyboard);
        mixer.Add(xInput);
        GamePad.SetState(PlayerIndex.One, new GamePadState
        {
            Buttons = new GamePadButtons { B = ButtonState.Pressed },
            ThumbSticks = new GamePadThumbSticks { Left = new StickValue(0.5f, 0) }
        });
        EngineHost.Frame();

        Assert.True(mixer.GetButton(1, GamepadInput.Button.B));
        Assert.False(mixer.GetButton(1, GamepadInput.Button.A));
        Assert.Equal(0.5f, mixer.GetAxis(1, GamepadInput.Axis.PrimaryX));
        // A comes down through the keyboard, and PrimaryX reads the keyboard's -1 instead of the
        // stick's 0.5.
        EngineHost.HoldKeys(new[] { KeyCode.LeftArrow, KeyCode.Space });
        EngineHost.Frame();
        Assert.True(mixer.GetButtonDown(1, GamepadInput.Button.A));
        Assert.Equal(-1, mixer.GetAxis(1, GamepadInput.Axis.PrimaryX));

        mixer.SetLowestVibrationThisFrame(1, 0.4f, 0.4f);
        EngineHost.Frame();
        Assert.Equal(new[] { (PlayerIndex.One, 0.4f, 0.4f) }, GamePad.Vibrations);
    }

    [Fact]
    public void ChooseGamepadInputPicksPerPlatformAndMixesSeveral()
    {
        // On Windows the native prefab gives an XInput reader. On OSX, with only defaults set, a
        // copy of the keyboard prefab is used. On a Linux debug build the default and debug
        // readers are mixed, and Space still works through the keyboard copy.
        Application.platform = RuntimePlatform.WindowsPlayer;
        GamepadInput keyboard = Add<GamepadInputKeyboard>(SpaceIsButtonAOfPadOne, true);
        var windows = Add<ChooseGamepadInput>(c =>
        {
            Set(c, "windowsNativePrefabs", new GamepadInput[] { Add<GamepadInputXInput>(prefab: true) });
            Set(c, "defaultInputPrefabs", new[] { keyboard });
        });
        Assert.IsType<GamepadInputXInput>(windows.GamepadInput);

        Application.platform = RuntimePlatform.OSXPlayer;
        var osx = Add<ChooseGamepadInput>(c => Set(c, "defaultInputPrefabs", new[] { keyboard }));
        Assert.IsType<GamepadInputKeyboard>(osx.GamepadInput);
        Assert.NotSame(keyboard, osx.GamepadInput);

        Application.platform = RuntimePlatform.LinuxPlayer;
        Debug.isDebugBuild = true;
        var debug = Add<ChooseGamepadInput>(c =>
        {
            Set(c, "defaultInputPrefabs", new GamepadInput[] { Add<GamepadInputXInput>(prefab: true) });
            Set(c, "debugInputPrefabs", new[] { keyboard });
        });
        EngineHost.HoldKeys(new[] { KeyCode.Space });
        EngineHost.Frame();
        Assert.IsType<GamepadInputMixer>(debug.GamepadInput);
        Assert.True(debug.GamepadInput.GetButton(1, GamepadInput.Button.A));
    }

    [Fact]
    public void GuiButtonsHoverTheNearestClickAndFollowTheScreen()
    {
        Add<Camera>(c => c.gameObject.tag = "MainCamera");
        Add<VisualSettings>();
        Scenes.Sfx();
        Add<ScreenManager>();
        Add<GuiManager>();
        var left = Add<GuiButton>();
        var right = Add<GuiButton>();
        GuiButton clicked = null;
        var hovered = new List<GuiButton>();
        // Both buttons are anchored at the centre. Left has pivot (0.5, 0.5) and a click callback;
        // right has pivot (0, 0.5) and no callback.
        left.InitializeText("Left", 0, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), 20, b => clicked = b);
        right.InitializeText("Right", 0, new Vector2(0.5f, 0.5f), new Vector2(0, 0.5f), 20);
        left.EventButtonHoverStarted += hovered.Add;
        left.EventButtonHoverEnded += b => hovered.Remove(b);
        var visualSettings = VisualSettings.Instance;
        Printed();

        // At x 400 left is hovered, takes the hovered colour and plays the sound. At 410 the hover
        // passes to right.
        EngineHost.MovePointer(new Vector2(400, 384));
        EngineHost.Frame();
        Assert.Equal(new[] { left }, hovered);
        Assert.False(right.Hovering);
        Assert.Equal(visualSettings.ButtonColorHovered, Get(left, "color"));
        Assert.Contains("Sound: buttonHovered", Printed());
        EngineHost.MovePointer(new Vector2(410, 384));
        EngineHost.Frame();
        Assert.Empty(hovered);
        Assert.True(right.Hovering);

        EngineHost.MovePointer(new Vector2(360, 384));
        EngineHost.Click();
        EngineHost.Frame();
        Assert.Same(left, clicked);
        Assert.Contains("Sound: buttonClicked", Printed());

        // Marked shows once the pointer leaves. Setting Activated to false changes the colour with
        // no frame needed, and a later click runs no callback.
        left.Marked = true;
        EngineHost.MovePointer(new Vector2(0, 0));
        EngineHost.Frame();
        Assert.Equal(visualSettings.ButtonColorMarked, Get(left, "color"));
        left.Activated = false;
        Assert.Equal(visualSettings.ButtonColorDeactivated, Get(left, "color"));
        clicked = null;
        EngineHost.MovePointer(new Vector2(360, 384));
        EngineHost.Click();
        EngineHost.Frame();
        Assert.Null(clicked);

        // One frame after the resize, left's rect is centred at y 768, which is half of 1536.
        Screen.SetResolution(2048, 1536, false);
        EngineHost.Frame();
        Assert.Equal(new Vector2(768, 768), left.ScreenRect.center);
    }

    [Fact]
    public void VanishingGuiTextHoldsFadesAndVanishes()
    {
        // GuiVanishingText is a plain object, so Run calls Update once per frame and then Draw,
        // which leaves its colour in GUI.color.
        var text = new GuiVanishingText("Hi", new Vector2(10, 10), Vector2.zero, new Color(1, 0, 0, 0.8f), 2, Color.black, null, 20, 1, 1);
        void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                EngineHost.Frame();
                text.Update();
            }
            text.Draw();
        }

        // At 30 frames alpha is still 0.8, at 90 frames it is 0.4, and by 121 frames the text has
        // vanished.
        Run(30);
        Assert.Equal(new Color(1, 0, 0, 0.8f), GUI.color);
        Run(60);
        Assert.Equal(0.4f, GUI.color.a, 2);
        Assert.False(text.Vanished);
        Run(31);
        Assert.True(text.Vanished);
    }

    [Fact]
    public void IntroductionTextFadesInAfterItsDelayAndOut()
    {
        var intro = Add<IntroductionText>(i =>
        {
            i.gameObject.AddComponent<MeshRenderer>();
            i.gameObject.AddComponent<TextMesh>();
        });
        var material = intro.GetComponent<MeshRenderer>().material;

        intro.Show();
        Assert.True(intro.Showing);
        // After Show, alpha stays 0 for 200 frames, is halfway at 270 and full at 330. After Hide
        // it is halfway within 30 frames and 0 by 70.
        EngineHost.Frames(200);
        Assert.Equal(0, material.color.a);
        EngineHost.Frames(70);
        Assert.InRange(material.color.a, 0.3f, 0.7f);
        EngineHost.Frames(60);
        Assert.Equal(1, material.color.a);

        intro.Hide();
        Assert.False(intro.Showing);
        EngineHost.Frames(30);
        Assert.InRange(material.color.a, 0.3f, 0.7f);
        EngineHost.Frames(40);
        Assert.Equal(0, material.color.a);

        // Hiding during the delay keeps alpha at 0.
        intro.Show();
        EngineHost.Frames(100);
        intro.Hide();
        EngineHost.Frames(300);
        Assert.Equal(0, material.color.a);
    }

    [Fact]
    public void VanishingTextMeshFadesThenDestroysItsObject()
    {
        var vanishing = Add<VanishingTextMesh>();
        vanishing.Init("+1", Color.white, 0.5f, 0.5f);
        var textMesh = vanishing.GetComponent<TextMesh>();
        Assert.Equal("+1", textMesh.text);

        // The text is opaque at 15 frames, about half at 45 and gone by 65. The == null here is
        // the engine's check for a destroyed object.
        EngineHost.Frames(15);
        Assert.Equal(1, textMesh.color.a);
        EngineHost.Frames(30);
        Assert.InRange(textMesh.color.a, 0.4f, 0.6f);
        EngineHost.Frames(20);
        Assert.True(vanishing == null);
    }

    [Fact]
    public void SlowMotionEasesTheTimeScaleDownForItsDurationAndBack()
    {
        var slowMotion = Add<SlowMotion>();
        EngineHost.Frame();

        slowMotion.StartSlowMotion(0.5f);
        EngineHost.Frames(10);
        // fixedDeltaTime is the normal 0.02 times the 0.1 scale. A call with 0.1 during the slow
        // motion does not end it early.
        Assert.Equal(0.1f, Time.timeScale);
        Assert.Equal(0.002f, Time.fixedDeltaTime, 5);
        slowMotion.StartSlowMotion(0.1f);
        EngineHost.Frames(240);
        Assert.Equal(0.1f, Time.timeScale);
        EngineHost.Frames(150);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0.02f, Time.fixedDeltaTime, 5);

        slowMotion.StartSlowMotion(10);
        EngineHost.Frames(10);
        // StopSlowMotion restores scale 1 within 10 frames, even though the duration was 10.
        slowMotion.StopSlowMotion();
        EngineHost.Frames(10);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ScreenShakePowerEasesOverItsDuration()
    {
        // ScreenShake is driven by calling Update. It starts at full power 2, with a non-zero
        // offset no larger than that.
        var shake = new ScreenShake { Power = 2 };
        shake.StartShake(1);
        Assert.InRange(shake.CurrentOffset.magnitude, 0.0001f, 2);
        Assert.Equal(2, shake.CurrentPower);

        for (int i = 0; i < 30; i++)
        {
            EngineHost.Frame();
            shake.Update();
        }
        // CurrentPower is derived on each read: switching to QuadIn at this point gives 2 × 0.5² =
        // 0.5 instead of 1.
        Assert.Equal(1, shake.CurrentPower, 3);
        Assert.InRange(shake.CurrentOffset.magnitude, 0, 1);
        Set(shake, "powerEase", EaseType.QuadIn);
        Assert.Equal(0.5f, shake.CurrentPower, 3);

        // 31 Update calls with no frames end the shake.
        for (int i = 0; i < 31; i++)
            shake.Update();
        Assert.False(shake.Active);
        Assert.Equal(Vector3.zero, shake.CurrentOffset);
        Assert.Equal(Quaternion.identity, shake.CurrentRotation);
    }

    [Fact]
    public void AStarFindsTheShortestPathOrNull()
    {
        var aStar = new AStar();
        // A link with true works both ways; the link with false goes only from (3,3) to (2,0). Via
        // (1,0) the path is 2 long, via (0,5) it is about 10.39, and paths include both ends.
        aStar.AddConnection(new Vector2(0, 0), new Vector2(1, 0), true);
        aStar.AddConnection(new Vector2(1, 0), new Vector2(2, 0), true);
        aStar.AddConnection(new Vector2(0, 0), new Vector2(0, 5), true);
        aStar.AddConnection(new Vector2(0, 5), new Vector2(2, 0), true);
        aStar.AddConnection(new Vector2(3, 3), new Vector2(2, 0), false);
        var nodes = aStar.Nodes.ToList();
        AStar.Node At(float x, float y) => nodes.Find(n => n.Position == new Vector2(x, y));

        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0) }, aStar.SeekPath(At(0, 0), At(2, 0)));
        Assert.Equal(new[] { new Vector2(3, 3), new Vector2(2, 0) }, aStar.SeekPath(At(3, 3), At(2, 0)));
        Assert.Null(aStar.SeekPath(At(2, 0), At(3, 3)));
    }

    [Fact]
    public void TriangleBuildsItsFanMesh()
    {
        var triangle = Add<Triangle>(t =>
        {
            t.gameObject.AddComponent<MeshCollider>();
            t.transform.localRotation = Quaternion.Euler(0, 90, 0);
            Set(t, "points", new[] { new Vector3(0, 0), new Vector3(3, 0), new Vector3(0, 3) });
        });
        var mesh = triangle.GetComponent<MeshFilter>().mesh;

        // Vertex 0 is the centroid, ((0+3+0)/3, (0+0+3)/3) = (1, 1), and the triangles fan around
        // it. The normals stay back despite the rotation.
        Assert.Equal(new[] { new Vector3(1, 1), new Vector3(0, 0), new Vector3(3, 0), new Vector3(0, 3) }, mesh.vertices);
        Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 0, 3, 1 }, mesh.triangles);
        Assert.All(mesh.colors, c => Assert.Equal(Color.white, c));
        Assert.All(mesh.normals, n => Assert.Equal(Vector3.back, n));
        Assert.Same(mesh, triangle.GetComponent<MeshCollider>().sharedMesh);
    }

    [Fact]
    public void ColorChangersCycleTheMeshColours()
    {
        var whole = new Mesh { vertices = new[] { new Vector3(0, 0), new Vector3(3, 0), new Vector3(3, 4) } };
        var perVertex = new Mesh { vertices = whole.vertices };
        Add<ColorChanger>(c => c.gameObject.AddComponent<MeshFilter>().mesh = whole);
        Add<ColorChangerVertex>(c => c.gameObject.AddComponent<MeshFilter>().mesh = perVertex);
        EngineHost.Frames(30);

        var t = Time.timeSinceLevelLoad;
        // ColorChangerVertex adds 5 to each sine argument for vertex 2, which sits at (3, 4).
        Assert.All(whole.colors, c => Assert.Equal(new Color(Mathf.Abs(Mathf.Sin(t)), Mathf.Abs(Mathf.Sin(t * 0.45f)), Mathf.Abs(Mathf.Sin(t * 1.2f))), c));
        Assert.Equal(new Color(Mathf.Abs(Mathf.Sin(t + 5)), Mathf.Abs(Mathf.Sin(t * 0.45f + 5)), Mathf.Abs(Mathf.Sin(t * 1.2f + 5))), perVertex.colors[2]);
        var before = whole.colors.ToArray();
        EngineHost.Frame();
        Assert.NotEqual(before[0], whole.colors[0]);
    }

    [Fact]
    public void OneShotParticlesDestroyTheirObjectWhenDone()
    {
        // With duration 0.5 the object survives 20 frames and is gone by 40.
        var oneShot = Add<ParticleSystemOneShot>(p => p.gameObject.AddComponent<ParticleSystem>().duration = 0.5f);
        EngineHost.Frames(20);
        Assert.False(oneShot == null);
        EngineHost.Frames(20);
        Assert.True(oneShot == null);
    }

    [Fact]
    public void RandomColorTileAnimatesAlongItsGradient()
    {
        var tile = Add<RandomColorTile>(t =>
        {
            new GameObject("Sprite").AddComponent<MeshRenderer>().transform.SetParent(t.transform);
            t.gradient.SetKeys(new[] { new GradientColorKey(Color.black, 0), new GradientColorKey(Color.white, 1) }, new[] { new GradientAlphaKey(1, 0) });
            t.animated = true;
            t.animationSpeed.minValue = 1;
            t.animationSpeed.maxValue = 2;
        });
        var material = tile.GetComponentInChildren<Renderer>().material;
        var colours = new HashSet<float>();
        var speeds = new HashSet<float>();
        for (int i = 0; i < 300; i++)
        {
            EngineHost.Frame();
            colours.Add(material.color.r);
            speeds.Add(tile.animationSpeed.CurrentValue);
        }

        // Over 300 frames red takes more than 100 values in [0, 1] and reaches one end. The speed
        // takes 3 to 6 values, each within 1 to 2.
        Assert.True(colours.Contains(0) || colours.Contains(1));
        Assert.All(colours, c => Assert.InRange(c, 0, 1));
        Assert.True(colours.Count > 100);
        Assert.InRange(speeds.Count, 3, 6);
        Assert.All(speeds, s => Assert.InRange(s, 1, 2));
    }

    [Fact]
    public void Set60FpsSetsTheTargetFrameRate()
    {
        Add<Set60Fps>();
        EngineHost.Frame();
        Assert.Equal(60, Application.targetFrameRate);
    }
}
