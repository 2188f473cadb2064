/*
 * The start: runs the menu and the game in the engine stand-in's frame loop. Each line of standard
 * input is one step, the frames of one game tick: KeyCode names held during the step (a key held
 * on consecutive lines stays held), "mouse X Y" to move the pointer, "click X Y" to click there,
 * "page TEXT" for the web page's answer to MyUnityObject, or an empty line to wait. After each step
 * it prints the screen as text. --editor and --web run it as the editor or the web player.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Contains("--editor"))
            Application.platform = RuntimePlatform.LinuxEditor;
        if (args.Contains("--web"))
            Application.platform = RuntimePlatform.WindowsWebPlayer;
        Scenes.Register();
        EngineHost.Start(0);
        var line = "";
        do
        {
            Step(line);
            Console.Write(ScreenText());
        }
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null);
    }

    /// <summary>Feeds one line of input and runs the frames of one tick.</summary>
    public static void Step(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var keys = new List<KeyCode>();
        if (words.Length == 3 && (words[0] == "mouse" || words[0] == "click"))
        {
            EngineHost.MovePointer(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
            if (words[0] == "click")
                EngineHost.Click();
        }
        else if (words.Length > 0 && words[0] == "page")
            GameObject.Find("MyUnityObject")?.SendMessage("OnKongregateAPILoaded", line.Substring(5));
        else
        {
            foreach (var word in words)
            {
                if (Enum.TryParse(word, true, out KeyCode key))
                    keys.Add(key);
                else
                    Console.WriteLine("Unknown key: " + word);
            }
        }
        EngineHost.HoldKeys(keys);
        for (int i = Scenes.FramesPerTick(); i > 0 && !EngineHost.QuitRequested; i--)
            EngineHost.Frame();
    }

    /// <summary>What the screen shows, as text.</summary>
    public static string ScreenText()
    {
        var text = new StringBuilder();
        if (Application.loadedLevel == 0)
        {
            text.AppendLine("== Menu" + (Screen.showCursor ? " (cursor shown)" : ""));
            foreach (var button in Object.FindObjectOfType<LevelButtonGenerator>().GetComponentsInChildren<Button>())
            {
                var point = UnityEngine.Camera.main.WorldToScreenPoint(button.transform.position);
                var look = new[] { button.GetComponent<SpriteRenderer>().sharedMaterial == button.notHoveredMaterialDone ? "done" : null, button.glows[0].activeSelf ? "glowing" : null, button.Hover ? "hovered" : null };
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1} [{2}] click {3:0} {4:0}",
                    button.textLevel[0].text, button.textTitle[0].text, string.Join(", ", look.Where(l => l != null)), point.x, point.y));
            }
            return text.ToString();
        }
        var tileManager = TileManager.Instance;
        text.AppendLine("== Level " + (GameSettings.Instance.levelIndex + 1));
        var tiles = tileManager.Tiles.Where(t => t != null).ToList();
        for (int y = tiles.Max(t => t.TileY); y >= tiles.Min(t => t.TileY); y--)
        {
            for (int x = tiles.Min(t => t.TileX); x <= tiles.Max(t => t.TileX); x++)
                text.Append(TileChar(tiles.Where(t => t.TileX == x && t.TileY == y).ToList(), tileManager.player));
            text.AppendLine();
        }
        var titleDisplay = Object.FindObjectOfType<TitleDisplay>();
        var title = titleDisplay == null ? null : titleDisplay.GetComponentsInChildren<TextMesh>().FirstOrDefault(t => t.renderer.material.color.a > 0);
        if (title != null)
            text.AppendLine("Title: " + title.text);
        var gameManager = GameManager.Instance;
        if (gameManager.explaination.activeSelf)
            text.AppendLine("Instructions: " + gameManager.explaination.GetComponent<TextMesh>().text);
        if (gameManager.gameOverObject.activeSelf)
            text.AppendLine(gameManager.gameOverText.text + " " + gameManager.restartText.text);
        if (tileManager.player.stuckText.activeSelf)
            text.AppendLine(tileManager.player.stuckText.GetComponent<TextMesh>().text);
        return text.ToString();
    }

    /// <summary>The snake's head '@', its body '+', other tiles as in levels.xml, the border '#'.</summary>
    private static char TileChar(List<Tile> tiles, Player player)
    {
        if (tiles.Count == 0)
            return ' ';
        if (tiles.Any(t => t.IsPlayerTile))
            return tiles.Any(t => player.PlayerFrontTile != null && t == player.PlayerFrontTile.Tile) ? '@' : '+';
        return tiles[0].name[0];
    }
}
