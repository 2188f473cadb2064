/*
 * The host's part: the two scenes, menu (0) and game (1), built with their objects and prefabs as
 * the inspector would fill them. Art and sounds are blank placeholders.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds each scene from code when EngineHost loads it, so the objects a scene holds exist only
/// after its builder has run.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One game tick: FramesPerTick counts frames against it and BuildGame hands it to the
    /// TileManager, so one input line in Program advances the game by exactly one tick.
    /// </summary>
    public const float TickDelay = 0.15f;

    /// <summary>
    /// Levels() and the TileManager's TextAsset both read this one file, so the menu's level ids
    /// and the game's levels come from the same source.
    /// </summary>
    private static readonly string LevelsPath = Path.Combine(AppContext.BaseDirectory, "levels.xml");

    public static void Register()
    {
        // Index 0 is the menu and 1 the game; Program.Main registers both before
        // EngineHost.Start(0) loads the menu.
        EngineHost.RegisterScene(0, BuildMenu);
        EngineHost.RegisterScene(1, BuildGame);
    }

    /// <summary>The frames of one game tick at the engine's frame step.</summary>
    public static int FramesPerTick()
    {
        // Starts a fresh Countdown and feeds it one frame step at a time until it reaches zero;
        // the frame that reaches zero is counted too, so the result is at least 1.
        var countdown = new Countdown(TickDelay);
        int frames = 1;
        // With a frame step of 0.1: 0.15 - 0.1 = 0.05 leaves time over, so frames becomes 2; the
        // next step reaches zero and the method returns 2.
        while (!countdown.Update(Time.unscaledDeltaTime))
            frames++;
        return frames;
    }

    private static XmlElement[] Levels()
    {
        var xml = new XmlDocument();
        // The file is read again on every call.
        xml.Load(LevelsPath);
        // Each element under the root is one level in file order; comments, text and other
        // non-element nodes are skipped.
        return xml.DocumentElement.ChildNodes.OfType<XmlElement>().ToArray();
    }

    private static void BuildMenu()
    {
        Camera();
        new GameObject("GameSettings").AddComponent<GameSettings>();
        // Level names are the same id attributes, in the same order, that the buttons get as
        // levelId below.
        new GameObject("PersistentPlayerData").AddComponent<PersistentPlayerData>().levelNames = Levels().Select(l => l.GetAttribute("id")).ToArray();
        // Program finds this object by the name "MyUnityObject" to pass on the "page" answer, so
        // the name must stay as it is.
        new GameObject("MyUnityObject").AddComponent<Kongregate>();
        var music = new GameObject("MusicManager").AddComponent<MusicManager>();
        music.menuSong = new AudioClip("menu song", 60);
        music.ingamePlaylist = new[] { new AudioClip("ingame song 1", 60), new AudioClip("ingame song 2", 60) };
        music.winSong = new AudioClip("win music", 20);
        Sfx();
        new GameObject("Menu").AddComponent<Menu>();

        var generator = new GameObject("LevelButtonGenerator").AddComponent<LevelButtonGenerator>();
        generator.buttonDataList = Levels().Select(l => new LevelButtonGenerator.Data { title = l.GetAttribute("title"), sprite = new Sprite(), levelId = l.GetAttribute("id") }).ToArray();
        generator.buttonOffset = new Vector2(4, -2);
        generator.buttonsPerLine = 3;

        var buttonObject = new GameObject("Button");
        buttonObject.AddComponent<SpriteRenderer>();
        // The collider's size is the area that the pointer hovers and clicks.
        buttonObject.AddComponent<BoxCollider2D>().size = new Vector2(3, 1.5f);
        var glow = Child(buttonObject, "Glow", 0);
        glow.gameObject.AddComponent<SpriteRenderer>();
        var button = buttonObject.AddComponent<Button>();
        // ScreenText reads textLevel[0] and textTitle[0] for each button's line.
        button.textTitle = new[] { Text(buttonObject, "Title", 0.3f, "", new Color(1, 1, 0.4f)) };
        button.textLevel = new[] { Text(buttonObject, "Level", -0.3f, "", new Color(1, 1, 0.4f)) };
        // ScreenText reports a button as "glowing" when glows[0] is active.
        button.glows = new[] { glow.gameObject };
        button.hoveredMaterial = new Material("hovered");
        button.notHoveredMaterialDefault = new Material("default");
        // ScreenText reports "done" by comparing the button's shared material with this exact
        // instance.
        button.notHoveredMaterialDone = new Material("done");
        button.notHoveredTextColorDefault = Color.white;
        button.notHoveredTextColorDone = new Color(0.5f, 0.8f, 0.5f);
        // Marked as a prefab only once every component and child is attached, and then assigned to
        // the generator, which builds the level buttons from it.
        EngineHost.MarkPrefab(buttonObject);
        generator.buttonPrefab = button;
    }

    public static void BuildGame()
    {
        Camera();
        Sfx();

        var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        // The game-over child is switched off at build; ScreenText prints its two texts only while
        // it is active.
        var gameOver = Child(gameManager.gameObject, "GameOver", 0).gameObject;
        gameManager.gameOverObject = gameOver;
        gameManager.gameOverText = Text(gameOver, "GameOverText", 0.5f, "", Color.white);
        gameManager.restartText = Text(gameOver, "RestartText", -0.5f, "Press R to restart!", Color.white);
        gameOver.SetActive(false);
        gameManager.explaination = Text(gameManager.gameObject, "Instructions", 3, "Arrow keys dig and move. Eat food to grow, reach the goal, don't touch lava. R restarts, hold Space to rewind, Esc goes to the menu.", Color.white).gameObject;

        var keyboard = new GameObject("GamepadInputKeyboard").AddComponent<GamepadInputKeyboard>();
        // The private array is read by reflection, and its first entry gets the axis names
        // "Horizontal" and "Vertical".
        var padOne = ((Array)Field(keyboard, "keyboardAssignmentGamepads").GetValue(keyboard)).GetValue(0);
        Field(padOne, "axisPrimaryX").SetValue(padOne, "Horizontal");
        Field(padOne, "axisPrimaryY").SetValue(padOne, "Vertical");
        EngineHost.MarkPrefab(keyboard.gameObject);
        var chooseInput = new GameObject("ChooseGamepadInput").AddComponent<ChooseGamepadInput>();
        // The keyboard prefab is the only default input that ChooseGamepadInput is given.
        Field(chooseInput, "defaultInputPrefabs").SetValue(chooseInput, new GamepadInput[] { keyboard });

        var titleDisplay = new GameObject("TitleDisplay").AddComponent<TitleDisplay>();
        // Upper and lower bars sit 1 above and 1 below the display, each with a "Text" child;
        // ScreenText shows as the title the first of these texts whose material alpha is above
        // zero.
        titleDisplay.upperObject = Child(titleDisplay.gameObject, "UpperBar", 1);
        titleDisplay.lowerObject = Child(titleDisplay.gameObject, "LowerBar", -1);
        Text(titleDisplay.upperObject.gameObject, "Text", 0, "", Color.white);
        Text(titleDisplay.lowerObject.gameObject, "Text", 0, "", Color.white);
        titleDisplay.showEase = DG.Tweening.Ease.OutQuad;
        titleDisplay.hideEase = DG.Tweening.Ease.InQuad;

        var player = new GameObject("Player").AddComponent<Player>();
        player.stuckText = Text(player.gameObject, "StuckText", -3, "You are stuck! Hold Space to rewind or press R to restart.", Color.white).gameObject;
        // Hidden at build; ScreenText prints it only while it is active.
        player.stuckText.SetActive(false);

        var tileManager = new GameObject("TileManager").AddComponent<TileManager>();
        tileManager.levelsAsset = new TextAsset(File.ReadAllText(LevelsPath));
        // Same delay as FramesPerTick uses, so one input step matches one tile tick.
        tileManager.tickDelay = TickDelay;
        tileManager.player = player;
        tileManager.RewindingAllowed = true;
        // Tile prefab names are single characters because Program prints the first character of a
        // tile's name as its map cell. The arguments are solid, loose, rolling, damaging: a
        // rolling stone is all three of the first, lava is loose and damaging but not solid.
        tileManager.dirtPrefab = TilePrefab(".", false, false, false, false);
        var dirtColor = tileManager.dirtPrefab.gameObject.AddComponent<RandomColorTile>();
        dirtColor.gradient.SetKeys(new[] { new GradientColorKey(new Color(0.4f, 0.25f, 0.1f), 0), new GradientColorKey(new Color(0.6f, 0.4f, 0.2f), 1) }, new[] { new GradientAlphaKey(1, 0) });
        tileManager.rollingStonePrefab = TilePrefab("o", true, true, true, false);
        tileManager.layingStonePrefab = TilePrefab("-", true, true, false, false);
        tileManager.solidStonePrefab = TilePrefab("X", true, false, false, false);
        tileManager.invisibleSolidStonePrefab = TilePrefab("#", true, false, false, false);
        tileManager.foodPrefab = TilePrefab("*", false, false, false, false);
        tileManager.foodPrefab.gameObject.AddComponent<FoodTile>();
        tileManager.lavaPrefab = TilePrefab("l", false, true, false, true);
        tileManager.goalPrefab = TilePrefab("g", false, false, false, false);
        tileManager.goalPrefab.gameObject.AddComponent<GoalTile>();
        tileManager.dirtPrefab.gameObject.AddComponent<DirtTile>();
        // The player tile prefab is built like the others, and the field holds its PlayerTile
        // component.
        var playerTile = TilePrefab("@", true, false, false, false).gameObject.AddComponent<PlayerTile>();
        playerTile.gradient.SetKeys(new[] { new GradientColorKey(new Color(0.2f, 0.9f, 0.2f), 0), new GradientColorKey(new Color(0.1f, 0.4f, 0.1f), 1) }, new[] { new GradientAlphaKey(1, 0) });
        tileManager.playerTilePrefab = playerTile;
    }

    private static void Camera()
    {
        // The "MainCamera" tag is what lets Camera.main find it, which Program's
        // WorldToScreenPoint depends on; at z -10 it looks along +z at objects lying at z 0.
        var camera = new GameObject("MainCamera") { tag = "MainCamera" }.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
    }

    public static void Sfx()
    {
        var sfx = new GameObject("SfxManager").AddComponent<SfxManager>();
        // Only non-public instance fields declared on SfxManager or inherited as protected are
        // found; public fields and private fields of base classes are left alone.
        foreach (var field in typeof(SfxManager).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
        {
            // Each sound field gets a placeholder clip named after the field; an array field gets
            // a single entry.
            if (field.FieldType == typeof(AudioClipWithVolume))
                field.SetValue(sfx, new AudioClipWithVolume { clip = new AudioClip(field.Name, 1) });
            else if (field.FieldType == typeof(AudioClipWithVolume[]))
                field.SetValue(sfx, new[] { new AudioClipWithVolume { clip = new AudioClip(field.Name, 1) } });
        }
    }

    private static Tile TilePrefab(string name, bool solid, bool loose, bool rolling, bool damaging)
    {
        var tile = new GameObject(name).AddComponent<Tile>();
        tile.solid = solid;
        tile.loose = loose;
        tile.rolling = rolling;
        tile.damaging = damaging;
        // Every tile gets a "Sprite" child carrying a MeshRenderer.
        Child(tile.gameObject, "Sprite", 0).gameObject.AddComponent<MeshRenderer>();
        EngineHost.MarkPrefab(tile.gameObject);
        return tile;
    }

    private static Transform Child(GameObject parent, string name, float y)
    {
        var child = new GameObject(name).transform;
        // Passing false keeps the local values, so y is measured from the parent, with x and z at
        // 0.
        child.SetParent(parent.transform, false);
        child.localPosition = new Vector3(0, y);
        return child;
    }

    private static TextMesh Text(GameObject parent, string name, float y, string text, Color color)
    {
        var child = Child(parent, name, y).gameObject;
        // Each text gets its own material instance carrying its colour, so fading one text's alpha
        // leaves the others unchanged.
        child.AddComponent<MeshRenderer>().sharedMaterial = new Material("text") { color = color };
        var textMesh = child.AddComponent<TextMesh>();
        textMesh.text = text;
        return textMesh;
    }

    /// <summary>A serialized field as the inspector sets it, private ones included.</summary>
    private static System.Reflection.FieldInfo Field(object target, string name) =>
        target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
}
