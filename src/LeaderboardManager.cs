/*
 * Sends scores to an online leaderboard and reads ranked tables back, all through ScoreoidManager
 * requests. Sector and level boards share one store and are kept apart by the "difficulty" value:
 * sectors map to multiples of 1000, while levels send their own score id. Every request answers
 * through a status callback that carries the sector, level or name it was made for. ReadScores
 * turns fetched XML into ScoreEntry rows with tie-aware placings, and CalculateNewPlacing predicts
 * where a new score would land.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using UnityEngine;

public class LeaderboardManager : SingletonMonoBehaviour<LeaderboardManager>
{
    /// <summary>
    /// Each callback echoes the id or name of its request, so one handler shared by several
    /// requests can tell which one answered.
    /// </summary>
    public delegate void StatusCallbackSector(bool success, int sectorIndex);
    public delegate void StatusCallbackLevel(bool success, int levelScoreId);
    public delegate void StatusCallbackPlayer(bool success, string username);
    public delegate void ScoreSectorCallback(int sectorIndex, List<ScoreEntry> scores);
    public delegate void ScoreLevelCallback(int levelScoreId, List<ScoreEntry> scores);

    /// <summary>
    /// When false, submissions made in the editor skip the network and report success straight
    /// away.
    /// </summary>
    [SerializeField]
    private bool submitScoresInEditor;


    private ScoreoidManager scoreoidManager;


    private void Awake()
    {
        scoreoidManager = ScoreoidManager.Instance;
    }

    public void CreatePlayerIfNotExists(string username, StatusCallbackPlayer statusCallback)
    {
        CreatePlayer(username, statusCallback);
    }

    /// <summary>
    /// The callback gets only the success flag and the username that was sent; the server's result
    /// and error text are dropped.
    /// </summary>
    private void CreatePlayer(string username, StatusCallbackPlayer statusCallback)
    {
        scoreoidManager.SendRequest("createPlayer", delegate(bool success, string result, string error) {
            if (statusCallback != null)
                statusCallback(success, username);
        }, "username", username);
    }

    public void SubmitScoreSector(int sectorIndex, string username, int score, StatusCallbackSector statusCallback = null)
    {
        // The caller still sees success here, so code waiting on the status callback goes on as
        // after a real submit.
        if (Application.isEditor && !submitScoresInEditor)
        {
            if (statusCallback != null)
                statusCallback(true, sectorIndex);
            return;
        }

        // Request parameters follow the callback as name, value pairs. Sector 0 is sent as
        // difficulty 1000 and sector 2 as 3000.
        scoreoidManager.SendRequest("createScore", delegate (bool success, string result, string error)
        {
            if (statusCallback != null)
                statusCallback(success, sectorIndex);
        }, "response", "xml",
        "difficulty", SectorIndexToDifficultyIndex(sectorIndex).ToString(),
        "username", username,
        "score", score.ToString());
    }

    public void SubmitScoreLevel(int levelScoreId, string username, int score, StatusCallbackLevel statusCallback = null)
    {
        if (Application.isEditor && !submitScoresInEditor)
        {
            if (statusCallback != null)
                statusCallback(true, levelScoreId);
            return;
        }

        // The level's own score id is the difficulty here, so level ids must avoid the sector
        // values 1000, 2000 and so on to keep the boards apart.
        scoreoidManager.SendRequest("createScore", delegate (bool success, string result, string error)
        {
            if (statusCallback != null)
                statusCallback(success, levelScoreId);
        }, "response", "xml",
        "difficulty", levelScoreId.ToString(CultureInfo.InvariantCulture),
        "username", username,
        "score", score.ToString(CultureInfo.InvariantCulture));
    }

    public void GetScoresSector(int sectorIndex, ScoreSectorCallback scoreCallback, StatusCallbackSector statusCallback = null)
    {
        scoreoidManager.SendRequest("getBestScores", delegate (bool success, string result, string error)
        {
            // The status callback runs first and also on failure. scoreCallback runs only after a
            // successful response and must not be null.
            if (statusCallback != null)
                statusCallback(success, sectorIndex);

            if (success)
            {
                XmlDocument scoresXml = new XmlDocument();
                // With no resolver, the parser does not fetch external DTDs or entities named in
                // the response.
                scoresXml.XmlResolver = null;
                scoresXml.LoadXml(result);

                List<ScoreEntry> scores = ReadScores(scoresXml);
                scoreCallback(sectorIndex, scores);
            }
        }, "response", "xml",
        "order_by", "score", "order", "desc",
        "difficulty", SectorIndexToDifficultyIndex(sectorIndex).ToString(CultureInfo.InvariantCulture));
    }

    public void GetScoresLevel(int levelScoreId, ScoreLevelCallback scoreCallback, StatusCallbackLevel statusCallback = null)
    {
        scoreoidManager.SendRequest("getBestScores", delegate (bool success, string result, string error)
        {
            if (statusCallback != null)
                statusCallback(success, levelScoreId);

            if (success)
            {
                XmlDocument scoresXml = new XmlDocument();
                scoresXml.XmlResolver = null;
                scoresXml.LoadXml(result);

                List<ScoreEntry> scores = ReadScores(scoresXml);
                scoreCallback(levelScoreId, scores);
            }
        }, "response", "xml",
        "order_by", "score", "order", "desc",
        "difficulty", levelScoreId.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Expects a scores root whose children each carry a username attribute, plus a first child
    /// holding score and created attributes. The rows must already be sorted best first, as both
    /// requests ask. A response without a scores root throws at ChildNodes.
    /// </summary>
    private List<ScoreEntry> ReadScores(XmlDocument scoresXml)
    {
        XmlElement scoresElement = scoresXml["scores"];
        var scoreNodes = scoresElement.ChildNodes;
        // Starting below any real score makes the first row open a new placing.
        int lastScore = int.MinValue;
        int lastPlacing = 0;
        int indexAsc = 0;

        var scoreEntries = new List<ScoreEntry>();
        foreach (XmlNode item in scoreNodes)
        {
            XmlNode scoreNode = item.FirstChild;
            var username = item.GetAttributeString("username");
            var score = scoreNode.GetAttributeInt("score");
            var createdString = scoreNode.GetAttributeString("created");
            // Invariant formatting makes the created date parse the same under any machine locale.
            var date = DateTime.Parse(createdString, DateTimeFormatInfo.InvariantInfo);

            // Tied rows share the placing of the first row with that score, and the next different
            // score takes its own row number, so scores 50, 50, 40 get placings 1, 1, 3.
            indexAsc++;
            if (score != lastScore)
            {
                lastScore = score;
                lastPlacing = indexAsc;
            }
            scoreEntries.Add(new ScoreEntry(lastPlacing, username, score, date));
        }

        return scoreEntries;
    }

    int SectorIndexToDifficultyIndex(int sectorIndex)
    {
        return (sectorIndex + 1) * 1000;
    }

    /// <summary>
    /// Assumes scoreEntries is ordered best first, as ReadScores returns it. A new score takes the
    /// placing of the first entry it equals or beats. Against 50, 50, 40 (placings 1, 1, 3), a 50
    /// gets 1, a 45 gets 3 and a 30 gets 4; an empty board gives 1.
    /// </summary>
    public int CalculateNewPlacing(int score, List<ScoreEntry> scoreEntries)
    {
        if (scoreEntries.Count == 0)
        {
            return 1;
        }

        foreach (var scoreEntry in scoreEntries)
        {
            if (score >= scoreEntry.Score)
            {
                return scoreEntry.Placing;
            }
        }

        return scoreEntries.Count + 1;
    }

    /// <summary>
    /// Read-only row of a fetched table; Placing repeats across tied scores.
    /// </summary>
    public class ScoreEntry
    {
        public int Placing { get; private set; }
        public string Username { get; private set; }
        public int Score { get; private set; }
        public DateTime Date { get; private set; }

        public ScoreEntry(int placing, string username, int score, DateTime date)
        {
            Placing = placing;
            Username = username;
            Score = score;
            Date = date;
        }
    }
}
