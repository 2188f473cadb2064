/*
 * Plays the game's own menu and levels end to end, one console line per Step, and checks
 * ScreenText, the printed sound, score and portal lines, saved prefs and singletons. Each test
 * starts from EngineTest's fresh PlayerPrefs file, Linux player platform and 1024×768 screen, so
 * finished levels and platform switches do not reach the next test. Printed() returns and clears
 * the captured output, so a bare call drops earlier output before the step being checked.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
    [Fact]
    public void MenuShowsALevelButtonGridWithFinishedLevelsDone()
    {
        // Prefs keys are PrefLevelDone plus a level id; marking stone makes only the second button
        // read [done].
        PlayerPrefs.SetInt("PrefLevelDonestone", 1);
        Open();

        // These are the ButtonX positions that PlayLevel clicks; on the 1024×768 screen, 512 and
        // 384 are the centre.
        Assert.Equal(Board("== Menu (cursor shown)",
            "Level 1: Dig In [glowing] click 205 384",
            "Level 2: Heavy Stones [done] click 512 384",
            "Level 3: Hot Ground [glowing] click 819 384"), ScreenText);
        var printed = Printed();
        Assert.Contains("Sound: menu song", printed);
        Assert.Contains("Submit score: 1", printed);
        // The second child Button is the Level 2 one that is marked done, so its title uses the
        // done colour when it is not hovered.
        var done = Object.FindObjectOfType<LevelButtonGenerator>().GetComponentsInChildren<Button>()[1];
        Assert.Equal(done.notHoveredTextColorDone, done.textTitle[0].renderer.material.color);
    }

    [Fact]
    public void MenuButtonHoversAndStartsItsLevel()
    {
        Open();
        Printed();

        // Moving the pointer without clicking only hovers the button and plays the hover sound.
        Step("mouse 512 384");
        Assert.Contains("Level 2: Heavy Stones [glowing, hovered]", ScreenText);
        Assert.Contains("Sound: buttonHovered", Printed());

        Step("click 512 384");
        Assert.Contains("Sound: buttonClicked", Printed());
        // Level 2 loads scene 1, the game scene, and stores levelIndex 1, so the index counts from
        // zero.
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1, GameSettings.Instance.levelIndex);
        Assert.False(GameSettings.Instance.restarted);
    }

    [Fact]
    public void EscapeInTheMenuQuits()
    {
        Open();
        Step("Escape");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void LevelStartsWithBoardTitleInstructionsAndMusic()
    {
        Open();
        Printed();
        PlayLevel(1);

        Assert.StartsWith(Board("== Level 1", "########", "#@.*..g#", "#......#", "########"), ScreenText);
        Assert.Contains("Instructions: Arrow keys", ScreenText);
        var printed = Printed();
        Assert.Contains("Sound: levelStart", printed);
        Assert.Contains("Sound: ingame song 1", printed);
        // The title appears only six steps in; two steps later its upper part is at x 0, and ten
        // steps after that the TitleDisplay is gone.
        Assert.DoesNotContain("Title:", ScreenText);
        Step("", 6);
        Assert.Contains("Title: Dig In", ScreenText);
        Step("", 2);
        Assert.Equal(0, TitleDisplay.Instance.upperObject.position.x);
        Step("", 10);
        Assert.Null(Object.FindObjectOfType<TitleDisplay>());
    }

    [Fact]
    public void SnakeDigsDirtAndIsBlockedBySolidTiles()
    {
        Open();
        PlayLevel(1);
        Printed();

        // The @ moves one cell right into the dot, and + fills the cell it left.
        Step("RightArrow");
        Assert.Contains(Board("#+@*..g#", "#......#"), ScreenText);
        Assert.Contains("Sound: eatDirt", Printed());
        // Up meets the # row and Left meets the + just left behind, so the board stays the same.
        Step("UpArrow");
        Step("LeftArrow");
        Assert.Contains(Board("#+@*..g#", "#......#"), ScreenText);
    }

    [Fact]
    public void UnsupportedSnakeFalls()
    {
        // The custom board is framed with # on each side; one step in, the @ rests a row lower,
        // above the '.' cell.
        PlayRows("X3X", "X X", "X.X");
        Step();
        Assert.Contains(Board("#X X#", "#X@X#", "#X.X#"), ScreenText);
    }

    [Fact]
    public void FoodGrowsTheSnakeAndRecoloursIt()
    {
        Open();
        PlayLevel(1);
        Printed();

        // Two right moves reach the *. Of the 4 tiles, tiles 0, 1 and 3 sit at gradient positions
        // 0, 1/3 and 1, which is index divided by 3.
        Step("RightArrow", 2);
        Assert.Contains("Sound: eatFood", Printed());
        var player = TileManager.Instance.player;
        var tiles = player.PlayerTiles.ToList();
        Assert.Equal(4, tiles.Count);
        var gradient = TileManager.Instance.playerTilePrefab.gradient;
        Assert.Equal(gradient.Evaluate(0), tiles[0].GetComponentInChildren<Renderer>().material.color);
        Assert.Equal(gradient.Evaluate(1f / 3), tiles[1].GetComponentInChildren<Renderer>().material.color);
        Assert.Equal(gradient.Evaluate(1), tiles[3].GetComponentInChildren<Renderer>().material.color);
    }

    [Fact]
    public void StoneFallsIntoTheTunnel()
    {
        Open();
        PlayLevel(2);
        Step("RightArrow", 4);
        // Clearing the output just before the step ties the fall sound to that one step.
        Printed();
        Step();
        Assert.Contains("Sound: stoneFall", Printed());
        Assert.Contains(Board("#.. ...#", "#o ++@g#"), ScreenText);
    }

    [Fact]
    public void LooseTilesFallAndRollingOnesRollOffEdges()
    {
        // On the first board the o has gone from above the left X to the lower row, one column
        // right, and the l has dropped straight down; both falls print a sound.
        PlayRows("o  -l 3", "X  X  .");
        Assert.Contains(Board("#   -  @#", "#Xo Xl .#"), ScreenText);
        var printed = Printed();
        Assert.Contains("Sound: stoneFall", printed);
        Assert.Contains("Sound: lavaFall", printed);

        // Two steps later the o has moved one more column right, next to the middle X.
        Step("", 2);
        Assert.Contains(Board("#   -  @#", "#X oXl .#"), ScreenText);
    }

    [Fact]
    public void TouchingLavaEndsTheGame()
    {
        Open();
        PlayLevel(3);
        Step("RightArrow", 2);
        Printed();
        // Two cells right of level 3's start, Down reaches lava. This sets game over and shows the
        // message.
        Step("DownArrow");

        Assert.Contains("You touched lava. Ouch! Press R to restart!", ScreenText);
        Assert.Contains("Sound: die", Printed());
        Assert.True(GameManager.Instance.GameOver);
    }

    [Fact]
    public void StuckTextShowsWhileTheHeadCannotMoveAndHidesAgain()
    {
        Open();
        PlayLevel(2);
        Step("DownArrow");
        Assert.Contains("You are stuck!", ScreenText);
        Step();
        Step("Space");
        Assert.DoesNotContain("You are stuck!", ScreenText);
    }

    [Fact]
    public void StuckOnItsOwnBodyBetweenTwoSolidTiles()
    {
        PlayRows("X X", "X X", "X2X", "X.X");
        // After Up, the head is above its own body between two X cells, and the stuck text shows.
        Step("UpArrow");
        Assert.Contains(Board("#X@X#", "#X+X#"), ScreenText);
        Assert.Contains("You are stuck!", ScreenText);
    }

    [Fact]
    public void GoalSavesTheLevelAndLoadsTheNextOne()
    {
        Open();
        PlayLevel(1);
        Printed();
        // In #@.*..g# the @ is in column 1 and g is in column 6, so five right moves reach the
        // goal.
        Step("RightArrow", 5);

        var printed = Printed();
        Assert.Contains("Sound: levelDone", printed);
        Assert.Contains("Submit score: 1", printed);
        Assert.Equal(1, PlayerPrefs.GetInt("PrefLevelDonefood"));
        // Twelve steps later level 2 is shown, and it has no instructions line.
        Step("", 12);
        Assert.StartsWith(Board("== Level 2", "########", "#..o...#", "#@....g#"), ScreenText);
        Assert.DoesNotContain("Instructions", ScreenText);
    }

    [Fact]
    public void LastLevelIsWon()
    {
        Open();
        PlayLevel(3);
        Printed();
        Step("RightArrow", 5);
        // After the goal of the last level, scene 1 stays loaded to show the win text.
        Step("", 5);

        Assert.Contains("You won! Congratulations! Press Esc to go back to the menu!", ScreenText);
        Assert.Contains("Sound: win music", Printed());
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void RRestartsWithoutTitleAndEscapeGoesToTheMenu()
    {
        Open();
        PlayLevel(1);
        Step("RightArrow");
        Step();
        // R restores level 1's start board, sets restarted and shows no title.
        Step("R");
        Assert.Contains("#@.*..g#", ScreenText);
        Assert.True(GameSettings.Instance.restarted);
        Assert.Null(Object.FindObjectOfType<TitleDisplay>());

        Step("Escape");
        Assert.Equal(0, Application.loadedLevel);
        Assert.StartsWith("== Menu", ScreenText);
    }

    [Fact]
    public void SpaceRewindsEatenFoodAndGameOver()
    {
        Open();
        PlayLevel(1);
        Step("RightArrow", 2);
        // Space undoes the second move, so the * comes back and the snake has 3 tiles again.
        Step("Space");
        Assert.Contains("#@.*..g#", ScreenText);
        Assert.Equal(3, TileManager.Instance.player.PlayerTiles.Count());

        // Reopening the menu starts a second run in the same test.
        Open();
        PlayLevel(3);
        Step("RightArrow", 2);
        Step("DownArrow");
        Step("Space");
        Assert.False(GameManager.Instance.GameOver);
        Assert.DoesNotContain("lava", ScreenText);
    }

    [Fact]
    public void FinishedLevelsStayAfterARestartUntilWiped()
    {
        Open();
        PlayLevel(1);
        Step("RightArrow", 5);
        // PlayerPrefs.path is switched to a copy of the file written so far before the menu
        // reopens, and the done mark is still shown.
        var copy = PlayerPrefs.path + ".copy";
        File.Copy(PlayerPrefs.path, copy);
        PlayerPrefs.path = copy;

        Open();
        Assert.Contains("Level 1: Dig In [done]", ScreenText);
        // LeftShift, D and F12 on one line wipe the done marks; one step later level 1 glows again
        // and its key reads 0.
        Step("LeftShift D F12");
        Step();
        Assert.Contains("Level 1: Dig In [glowing]", ScreenText);
        Assert.Equal(0, PlayerPrefs.GetInt("PrefLevelDonefood"));
        File.Delete(copy);
    }

    [Fact]
    public void EditorKeysEndTheLevelAndHideInstructionsOnlyInTheEditor()
    {
        Open();
        PlayLevel(1);
        // F2 does nothing on the Linux player. After the switch to the Linux editor, F2 hides the
        // instructions, and F1 ends the level so level 2 shows eight steps later.
        Step("F2");
        Assert.Contains("Instructions", ScreenText);

        Application.platform = RuntimePlatform.LinuxEditor;
        Step();
        Step("F2");
        Assert.DoesNotContain("Instructions", ScreenText);
        Step("F1");
        Step("", 8);
        Assert.StartsWith("== Level 2\n########\n#..o...#", ScreenText);
    }

    [Fact]
    public void WebPlayerTalksToThePortal()
    {
        // As a web player, opening the menu prints the portal set-up and a submit with 0. A page
        // line split by | then sets the portal singleton's username from its second field.
        Application.platform = RuntimePlatform.WindowsWebPlayer;
        Open();
        var printed = Printed();
        Assert.Contains("ExternalEval: if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('MyUnityObject', 'OnKongregateAPILoaded');};", printed);
        Assert.Contains("ExternalCall: kongregate.stats.submit(level, 0)", printed);

        Step("page 42|Tester|abc");
        var kongregate = Kongregate.Instance;
        Assert.Equal("Tester", Get(kongregate, "username"));
    }

    [Fact]
    public void EverySoundAndSongPlays()
    {
        Open();
        PlayLevel(1);
        Printed();
        var sfx = SfxManager.Instance;
        // Each public parameterless method whose name starts with Play must print Sound: plus the
        // rest of its name with the first letter lowered; a PlayEatDirt method would print Sound:
        // eatDirt. PlayFalling is a property with get_ and set_ accessors, so it is checked on its
        // own.
        foreach (var method in typeof(SfxManager).GetMethods().Where(m => m.Name.StartsWith("Play") && m.GetParameters().Length == 0))
        {
            method.Invoke(sfx, null);
            Assert.Contains("Sound: " + char.ToLower(method.Name[4]) + method.Name.Substring(5), Printed());
        }
        sfx.PlayFalling = true;
        Assert.True(sfx.PlayFalling);
        Assert.Contains("Sound: falling", Printed());
        sfx.PlayFalling = false;
        Assert.False(sfx.PlayFalling);

        EngineHost.Frames(60 * 60);
        Assert.Contains("Sound: ingame song 2", Printed());
    }

    [Fact]
    public void OneTickEveryTickDelayAndOneMovePerTick()
    {
        Open();
        Step("click 205 384");
        // Before the first frame TickFrame is -1, and one frame makes it 0. Each of the three
        // moves adds one tick and one cell, and the * is eaten on the way.
        Assert.Equal(-1, TileManager.Instance.TickFrame);
        EngineHost.Frame();
        Assert.Equal(0, TileManager.Instance.TickFrame);

        Step("RightArrow", 3);
        Assert.Equal(3, TileManager.Instance.TickFrame);
        Assert.Contains("#+++@.g#", ScreenText);
    }
}
