/*
 * Runs LeaderboardManager requests against a LeaderboardServer that each test creates and then
 * disposes. Open sets the ScoreoidManager's url, key and game id through EngineTest.Set, then adds
 * the LeaderboardManager on another object. Answers arrive on later frames, so WaitFor pumps
 * EngineHost frames with a 1 ms sleep until the callbacks have fired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Leaderboard;
using UnityEngine;
using Xunit;

public class LeaderboardTests : EngineTest, IDisposable
{
    private readonly LeaderboardServer server = new LeaderboardServer();

    public LeaderboardTests()
    {
        OpenEmptyScene();
    }

    /// <summary>
    /// The class lists IDisposable again, so xUnit's Dispose call maps to this method. It closes
    /// the server and then runs the base cleanup.
    /// </summary>
    public new void Dispose()
    {
        server.Dispose();
        base.Dispose();
    }

    private static LeaderboardManager Open(string url)
    {
        var scoreoid = new GameObject("ScoreoidManager").AddComponent<ScoreoidManager>();
        Set(scoreoid, "url", url);
        Set(scoreoid, "apiKey", "key");
        Set(scoreoid, "gameId", "game");
        return new GameObject("LeaderboardManager").AddComponent<LeaderboardManager>();
    }

    private static void WaitFor(Func<bool> done)
    {
        // Gives up after 3000 rounds, which is at least three seconds of sleep; the final assert
        // then fails the test.
        for (int i = 0; i < 3000 && !done(); i++)
        {
            EngineHost.Frame();
            Thread.Sleep(1);
        }
        Assert.True(done());
    }

    [Fact]
    public void ScoresAreSubmittedAndReadBackWithTiedPlacings()
    {
        var leaderboard = Open(server.Url);
        var created = new List<(bool, string)>();
        leaderboard.CreatePlayerIfNotExists("ann", (success, name) => created.Add((success, name)));
        WaitFor(() => created.Count == 1);
        Assert.Equal((true, "ann"), created[0]);

        var submitted = new List<(bool, int)>();
        // ann and bob tie on 50 and cid has 40 in sector 0; bob also scores 12 on level 7.
        foreach (var (name, score) in new[] { ("ann", 50), ("bob", 50), ("cid", 40) })
            leaderboard.SubmitScoreSector(0, name, score, (success, sector) => submitted.Add((success, sector)));
        leaderboard.SubmitScoreLevel(7, "bob", 12, (success, level) => submitted.Add((success, level)));
        WaitFor(() => submitted.Count == 4);
        Assert.All(submitted, s => Assert.True(s.Item1));

        var boards = new Dictionary<string, List<LeaderboardManager.ScoreEntry>>();
        leaderboard.GetScoresSector(0, (sector, scores) => boards["sector 0"] = scores);
        leaderboard.GetScoresSector(1, (sector, scores) => boards["sector 1"] = scores);
        leaderboard.GetScoresLevel(7, (level, scores) => boards["level 7"] = scores);
        WaitFor(() => boards.Count == 3);

        var sectorBoard = boards["sector 0"];
        // Tied scores share a placing and the next score skips past them, so 50, 50, 40 gives 1,
        // 1, 3. The order of tied names is free, so the names are compared after sorting.
        Assert.Equal(new[] { (1, 50), (1, 50), (3, 40) }, sectorBoard.Select(e => (e.Placing, e.Score)));
        Assert.Equal(new[] { "ann", "bob", "cid" }, sectorBoard.Select(e => e.Username).OrderBy(n => n));
        Assert.Equal("cid", sectorBoard[2].Username);
        Assert.Equal(DateTime.UtcNow.Date, sectorBoard[0].Date.Date);
        // A sector with no scores gives an empty list, not null.
        Assert.Empty(boards["sector 1"]);
        Assert.Equal(new[] { (1, "bob", 12) }, boards["level 7"].Select(e => (e.Placing, e.Username, e.Score)));
        // Against 50, 50, 40: a score of 50 ties for 1, 45 comes after both 50s for 3, and 30
        // comes after all three for 4.
        Assert.Equal(1, leaderboard.CalculateNewPlacing(50, sectorBoard));
        Assert.Equal(3, leaderboard.CalculateNewPlacing(45, sectorBoard));
        Assert.Equal(4, leaderboard.CalculateNewPlacing(30, sectorBoard));
    }

    [Fact]
    public void TakenNameIsNoSuccess()
    {
        var leaderboard = Open(server.Url);
        var created = new List<bool>();
        leaderboard.CreatePlayerIfNotExists("ann", (success, name) => created.Add(success));
        WaitFor(() => created.Count == 1);
        // Creating a name that is already taken calls back with false.
        leaderboard.CreatePlayerIfNotExists("ann", (success, name) => created.Add(success));
        WaitFor(() => created.Count == 2);
        Assert.Equal(new[] { true, false }, created);
    }

    [Fact]
    public void FailedRequestReachesOnlyTheStatusCallback()
    {
        // A server disposed before use leaves a URL that fails. The status callback then gets
        // false and the scores callback never runs.
        var closed = new LeaderboardServer();
        closed.Dispose();
        var leaderboard = Open(closed.Url);
        bool? status = null;
        var scored = false;

        leaderboard.GetScoresLevel(3, (level, scores) => scored = true, (success, level) => status = success);
        WaitFor(() => status != null);
        Assert.False(status);
        Assert.False(scored);
    }

    [Fact]
    public void EditorSubmitsReportSuccessWithoutARequest()
    {
        Application.platform = RuntimePlatform.LinuxEditor;
        var leaderboard = Open(server.Url);
        var submitted = new List<(bool, int)>();
        leaderboard.SubmitScoreSector(2, "ann", 5, (success, sector) => submitted.Add((success, sector)));
        leaderboard.SubmitScoreLevel(9, "ann", 5, (success, level) => submitted.Add((success, level)));
        // In the editor, both submits call back before any frame, with true and the given sector
        // or level. Scores still arrive a frame later, as an empty list.
        Assert.Equal(new[] { (true, 2), (true, 9) }, submitted);

        List<LeaderboardManager.ScoreEntry> board = null;
        leaderboard.GetScoresSector(2, (sector, scores) => board = scores);
        WaitFor(() => board != null);
        Assert.Empty(board);
    }
}
