// Stand-in for the game's own server (crud.php?operation=... and templates.php?... under
// /games/<bundle id>/), which can't be had: plain HTTP on loopback, tables kept in memory. Bodies
// and replies go through the game's own CryptoHelper where the game expects it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using RalroRo.Extensions;
using RalroRo.Helpers;

public static class GameServer
{
    /// <summary>
    /// The port of the shipped ComponentSettings (http://localhost:8765/games).
    /// </summary>
    public const int DefaultPort = 8765;

    /// <summary>
    /// How many players each country's top list keeps.
    /// </summary>
    private const int TopPlayersPerCountry = 3;

    private static readonly object sync = new object();

    private static HttpListener listener;

    /// <summary>
    /// Every request body, decrypted, by operation; the session and device records are kept here.
    /// </summary>
    private static readonly Dictionary<string, List<string>> received = new Dictionary<string, List<string>>();

    private static readonly List<User> users = new List<User>();

    /// <summary>
    /// The LeaderBoard table: user ID to score.
    /// </summary>
    private static readonly Dictionary<int, int> scores = new Dictionary<int, int>();

    private static readonly List<SRUser> srUsers = new List<SRUser>();

    private static readonly Dictionary<int, int> countryTotals = new Dictionary<int, int>();

    /// <summary>
    /// Each player's goals per country: (user ID, country ID) to score.
    /// </summary>
    private static readonly Dictionary<Tuple<int, int>, int> playerTotals = new Dictionary<Tuple<int, int>, int>();

    /// <summary>
    /// One copy per user id and type name.
    /// </summary>
    private static readonly Dictionary<string, Dictionary<string, string>> backups = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// Each country's name by its ID, as the game's own team data gives it.
    /// </summary>
    private static readonly Dictionary<int, string> countryNames = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Teams.json")))["fields"]["TeamsList"]
        .ToDictionary(t => (int)t["id"], t => (string)t["Name"]);

    private static readonly Dictionary<string, string> templates = new Dictionary<string, string>
    {
        { "twitter", "{HomeName} {HomeHash} {HomeScore} - {AwayScore} {AwayHash} {AwayName} #football" },
        { "facebook", "{HomeName} {HomeScore} - {AwayScore} {AwayName}" }
    };

    public static void Main(string[] args)
    {
        int port = Start(args.Length > 0 ? int.Parse(args[0]) : DefaultPort);

        Console.WriteLine("Game server stand-in on http://localhost:" + port + "/games");

        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>
    /// Starts serving with empty tables (port 0: any free port) and returns the port; a server
    /// already running is stopped first.
    /// </summary>
    public static int Start(int port)
    {
        Stop();

        lock (sync)
        {
            received.Clear();
            users.Clear();
            scores.Clear();
            srUsers.Clear();
            countryTotals.Clear();
            playerTotals.Clear();
            backups.Clear();
        }

        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);

            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }

        listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:" + port + "/");
        listener.Start();

        var serving = listener;

        new Thread(() => Serve(serving)) { IsBackground = true }.Start();

        return port;
    }

    public static void Stop()
    {
        if (listener != null)
        {
            listener.Close();
            listener = null;
        }
    }

    /// <summary>
    /// The bodies received so far for an operation, in order.
    /// </summary>
    public static string[] Received(string operation)
    {
        lock (sync)
        {
            return received.ContainsKey(operation) ? received[operation].ToArray() : new string[0];
        }
    }

    private static void Serve(HttpListener serving)
    {
        while (true)
        {
            HttpListenerContext context;

            try
            {
                context = serving.GetContext();
            }
            catch (Exception)
            {
                return;
            }

            string reply;

            try
            {
                lock (sync)
                {
                    reply = Answer(context.Request);
                }

                context.Response.StatusCode = reply == null ? 404 : 200;
            }
            catch (Exception e)
            {
                reply = e.Message;
                context.Response.StatusCode = 500;
            }

            byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "Not found");

            context.Response.ContentType = "text/plain; charset=UTF-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    /// <summary>
    /// The reply's text, or null for a request this server does not know.
    /// </summary>
    private static string Answer(HttpListenerRequest request)
    {
        string path = request.Url.AbsolutePath;

        if (path.EndsWith("/templates.php"))
        {
            string channel = request.Url.Query.TrimStart('?');

            return templates.ContainsKey(channel) ? templates[channel] : null;
        }

        if (!path.EndsWith("/crud.php"))
        {
            return null;
        }

        string operation = request.QueryString["operation"] ?? string.Empty;
        string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();

        if (body.Length > 0)
        {
            body = CryptoHelper.Decrypt(body);
        }

        if (!received.ContainsKey(operation))
        {
            received.Add(operation, new List<string>());
        }

        received[operation].Add(body);

        string userid = request.QueryString["userid"];
        string filename = request.QueryString["filename"];

        switch (operation)
        {
            case "Authenticate":
                return CryptoHelper.Encrypt(Authenticate(body.FromJsonString<User>()).ToJson());
            case "UpdateFacebookInfo":
                return CryptoHelper.Encrypt(UpdateFacebookInfo(body.FromJsonString<User>()).ToJson());
            case "UserInfo":
            case "Session":
            case "SessionInfo":
            case "SessionUserInfo":
            case "SessionUpdateCyritiaId":
                return string.Empty;
            case "Backup":
                if (!backups.ContainsKey(userid))
                {
                    backups.Add(userid, new Dictionary<string, string>());
                }

                backups[userid][filename] = body;

                return string.Empty;
            case "BackupVersions":
                return CryptoHelper.Encrypt((backups.ContainsKey(userid) ? backups[userid] : new Dictionary<string, string>())
                    .Select(b => new SyncableObject { UserId = b.Key, TimeStamp = b.Value.FromJsonString<SyncableObject>().TimeStamp }).ToList().ToJson());
            case "Restore":
                return backups.ContainsKey(userid) && backups[userid].ContainsKey(filename) ? CryptoHelper.Encrypt(backups[userid][filename]) : null;
            case "LeaderBoard":
                return CryptoHelper.Encrypt(LeaderBoard(int.Parse(request.QueryString["id"])));
            case "CountryLeaderBoard":
                // LeaderBoardEntry rows, one a country, in plain text.
                return Ranked(countryTotals).Select(c => new { Name = countryNames[c.Key], Score = c.Value }).ToList().ToJson();
            case "InsertLeaderBoardEntry":
            case "AddToLeaderBoardEntry":
                var entry = body.FromJsonString<LeaderBoardTableEntry>();

                scores[entry.ID] = (operation == "AddToLeaderBoardEntry" && scores.ContainsKey(entry.ID) ? scores[entry.ID] : 0) + entry.Score;

                return string.Empty;
            case "MergeLeaderBoardEntries":
                return MergeLeaderBoardEntries(body.FromJsonString<UpdateInfo>());
            case "GetBestScore":
                return Score(body.FromJsonString<User>().ID);
            case "SRAddUser":
                return CryptoHelper.Encrypt(SRAddUser(body.FromJsonString<SRUser>()).ToJson());
            case "SRAddScore":
                SRAddScore(body.FromJsonString<SRScore>());

                return string.Empty;
            case "GetSRLeaderBoard":
                return CryptoHelper.Encrypt(new SRLeaderBoardResponse
                {
                    CountryScores = Ranked(countryTotals).Select(c => new SRCountryScoreReport { CountryID = c.Key, Score = c.Value }).ToList(),
                    TopPlayers = Ranked(playerTotals).GroupBy(p => p.Key.Item2).SelectMany(g => g.Take(TopPlayersPerCountry))
                        .Select(p => new SRTopPlayerReport { CountryID = p.Key.Item2, UserName = srUsers.Where(u => u.ID == p.Key.Item1).Select(u => u.UserName).FirstOrDefault(), Score = p.Value }).ToList()
                }.ToJson());
            default:
                return null;
        }
    }

    private static IEnumerable<KeyValuePair<T, int>> Ranked<T>(Dictionary<T, int> table)
    {
        return table.OrderByDescending(e => e.Value);
    }

    /// <summary>
    /// A new user (ID -1 and an unknown UserId) gets the next ID; a known UserId gets its stored
    /// user back; any other ID is not this server's and answers ID -1.
    /// </summary>
    private static User Authenticate(User user)
    {
        User stored = users.Find(u => u.UserId == user.UserId);

        if (stored == null && user.ID == -1)
        {
            user.ID = users.Count + 1;
            user.Name = user.Name ?? "Player " + user.ID;
            user.CreateTime = DateTime.Now;
            users.Add(user);

            return user;
        }

        if (stored != null && (user.ID == -1 || user.ID == stored.ID))
        {
            return stored;
        }

        user.ID = -1;

        return user;
    }

    /// <summary>
    /// A Facebook id that another user already has answers that user's ID with the changed-user
    /// code; otherwise the id is stored on the sender and it keeps its own ID.
    /// </summary>
    private static UpdateInfo UpdateFacebookInfo(User user)
    {
        User owner = users.Find(u => user.FBID != null && u.FBID == user.FBID && u.ID != user.ID);

        if (owner != null)
        {
            return new UpdateInfo { Code = UpdateInfoCode.Facebook_ChangedUser, LocalID = user.ID, ServerID = owner.ID };
        }

        User stored = users.Find(u => u.ID == user.ID);

        if (stored != null)
        {
            stored.FBID = user.FBID;
            stored.FBName = user.FBName ?? stored.FBName;
        }

        return new UpdateInfo { Code = UpdateInfo.CODE_SUCCESS, LocalID = user.ID, ServerID = user.ID };
    }

    /// <summary>
    /// The game's LeaderBoard: Table (LeaderBoardEntry rows: Name, Score, best first), MyRank,
    /// MyName and TotalCount of the player with this ID.
    /// </summary>
    private static string LeaderBoard(int id)
    {
        var table = Ranked(scores).ToList();
        int rank = table.FindIndex(e => e.Key == id) + 1;

        return new
        {
            Table = table.Select(e => new { Name = NameOf(e.Key), Score = e.Value }).ToList(),
            MyRank = rank > 0 ? rank.ToString() : "-",
            MyName = NameOf(id),
            TotalCount = table.Count
        }.ToJson();
    }

    private static string NameOf(int id)
    {
        User user = users.Find(u => u.ID == id);

        return user == null ? null : user.FBName ?? user.Name;
    }

    /// <summary>
    /// The local account's entry joins the server account's, keeping the better score.
    /// </summary>
    private static string MergeLeaderBoardEntries(UpdateInfo info)
    {
        if (scores.ContainsKey(info.LocalID) && info.LocalID != info.ServerID)
        {
            scores[info.ServerID] = Math.Max(scores[info.LocalID], scores.ContainsKey(info.ServerID) ? scores[info.ServerID] : 0);
            scores.Remove(info.LocalID);
        }

        return Score(info.ServerID);
    }

    /// <summary>
    /// Empty when the user has no entry.
    /// </summary>
    private static string Score(int id)
    {
        return scores.ContainsKey(id) ? CryptoHelper.Encrypt(new ScoreInfo { Score = scores[id] }.ToJson()) : string.Empty;
    }

    private static SRUser SRAddUser(SRUser user)
    {
        SRUser stored = srUsers.Find(u => u.UserId == user.UserId);

        if (stored != null)
        {
            return stored;
        }

        user.ID = srUsers.Count + 1;
        user.UserName = user.UserName ?? user.FBName ?? "Player " + user.ID;
        user.CreateTime = DateTime.Now;
        srUsers.Add(user);

        return user;
    }

    private static void SRAddScore(SRScore score)
    {
        var key = Tuple.Create(score.UserID, score.CountryID);

        countryTotals[score.CountryID] = (countryTotals.ContainsKey(score.CountryID) ? countryTotals[score.CountryID] : 0) + score.Score;
        playerTotals[key] = (playerTotals.ContainsKey(key) ? playerTotals[key] : 0) + score.Score;
    }
}
