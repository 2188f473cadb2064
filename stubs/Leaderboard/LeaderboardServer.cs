/*
 * Plain stand-in for the online leaderboard service that ScoreoidManager talks to: an HTTP server
 * on 127.0.0.1 at a free port that keeps players and scores in memory. It answers POSTed forms
 * at /createPlayer (a taken name is an error), /createScore and /getBestScores (the scores of one
 * difficulty, best first, as a scores element with one player element each, whose score child
 * holds the score and its creation time). A request without api_key and game_id is an error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Linq;

namespace Leaderboard
{
    public sealed class LeaderboardServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly HashSet<string> players = new HashSet<string>();
        private readonly List<(string username, int score, string difficulty, DateTime created)> scores = new List<(string, int, string, DateTime)>();

        /// <summary>Starts listening; requests go to Url followed by the method name.</summary>
        public LeaderboardServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        public string Url { get; }

        public void Dispose() => listener.Close();

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
                {
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream))
                    body = reader.ReadToEnd();
                var answer = Encoding.UTF8.GetBytes(Answer(context.Request.Url.AbsolutePath.Trim('/'), HttpUtility.ParseQueryString(body)));
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        private string Answer(string method, System.Collections.Specialized.NameValueCollection form)
        {
            if (string.IsNullOrEmpty(form["api_key"]) || string.IsNullOrEmpty(form["game_id"]))
                return Error("API key and game id are required");
            lock (scores)
            {
                switch (method)
                {
                    case "createPlayer":
                        return players.Add(form["username"]) ? "<success>The player has been created</success>" : Error("A player with this username already exists");
                    case "createScore":
                        scores.Add((form["username"], int.Parse(form["score"], CultureInfo.InvariantCulture), form["difficulty"], DateTime.UtcNow));
                        return "<success>The score has been saved</success>";
                    case "getBestScores":
                        var best = scores.Where(s => s.difficulty == form["difficulty"]).OrderByDescending(s => s.score).ThenBy(s => s.created);
                        return new XElement("scores", best.Select(s => new XElement("player", new XAttribute("username", s.username),
                            new XElement("score", new XAttribute("score", s.score), new XAttribute("difficulty", s.difficulty),
                                new XAttribute("created", s.created.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)))))).ToString();
                    default:
                        return Error("Unknown method " + method);
                }
            }
        }

        private static string Error(string message) => new XElement("error", message).ToString();
    }
}
