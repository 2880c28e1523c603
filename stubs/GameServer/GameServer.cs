// Stand-in for the game's web server (its PHP pages are not here): a small HTTP server on 127.0.0.1,
// kept in memory, answering what the scripts ask through their URL fields:
// - <name>.php with action=0 (POST playername, score, online, deviceID) keeps the player's best score
//   on that path's board; action=1 answers "0:name=score:name=score..." from it, highest first;
// - a POST with a comment (name, email, mobile, comment) is kept and answered "Comment_Ok";
// - AdPath answers the ad, "www.<link>#<image url>", and ImagePath serves a blank PNG placeholder;
// - any other GET answers a short non-empty body (the connectivity probe).
// Start: dotnet run --project stubs/GameServer [-- port]   (port 8080 by default; 0 takes a free one)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

public sealed class GameServer : IDisposable
{
    public record Score(string Name, int Value, string DeviceId);

    public const string AdPath = "/tabligh/gettabligh.php", ImagePath = "/tabligh/ad.png";
    /// <summary>The ad's link as the reply carries it (DownloadImage drops its first 4 characters).</summary>
    public string AdLink = "www.ads.example/offer";
    static readonly byte[] blankPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAYAAAB/qH1jAAAAC0lEQVR42mNgIAQAACIAAc0cVjwAAAAASUVORK5CYII=");
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, List<Score>> boards = new Dictionary<string, List<Score>>();
    readonly List<NameValueCollection> comments = new List<NameValueCollection>();

    public int Port { get; }
    public string Url => $"http://127.0.0.1:{Port}/";

    public GameServer(int port = 0)
    {
        if (port == 0)
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
        }
        Port = port;
        listener.Prefixes.Add(Url);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public static void Main(string[] args)
    {
        var server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 8080);
        Console.WriteLine($"Game server stand-in on {server.Url} (Ctrl+C ends it)");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Dispose() => listener.Close();

    /// <summary>Keeps a score on the board of a path (the player's best).</summary>
    public void Add(string path, string name, int score, string deviceId = "")
    {
        lock (boards)
        {
            if (!boards.TryGetValue(path, out var board)) boards[path] = board = new List<Score>();
            int i = board.FindIndex(s => s.Name == name);
            if (i < 0) board.Add(new Score(name, score, deviceId));
            else if (score >= board[i].Value) board[i] = new Score(name, score, deviceId);
        }
    }

    /// <summary>The board of a path, highest first.</summary>
    public List<Score> Board(string path)
    {
        lock (boards) return boards.TryGetValue(path, out var b) ? b.OrderByDescending(s => s.Value).ToList() : new List<Score>();
    }

    public List<NameValueCollection> Comments { get { lock (boards) return comments.ToList(); } }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            var (status, type, body) = Answer(context.Request);
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.OutputStream.Write(body);
            context.Response.Close();
        }
    }

    (int, string, byte[]) Answer(HttpListenerRequest request)
    {
        var fields = HttpUtility.ParseQueryString(request.Url.Query);
        if (request.HasEntityBody) fields.Add(HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd()));
        string path = request.Url.AbsolutePath, action = fields["action"];
        (int, string, byte[]) Text(string text, int status = 200) => (status, "text/plain", Encoding.UTF8.GetBytes(text));

        if (path == ImagePath) return (200, "image/png", blankPng);
        if (path == AdPath) return Text(AdLink + "#" + Url.TrimEnd('/') + ImagePath);
        if (request.HttpMethod == "POST" && fields["comment"] != null)
        {
            lock (boards) comments.Add(fields);
            return Text("Comment_Ok");
        }
        if (path.EndsWith(".php") && action == "0")
        {
            if (!int.TryParse(fields["score"], out int score) || string.IsNullOrEmpty(fields["playername"])) return Text("bad score", 400);
            Add(path, fields["playername"], score, fields["deviceID"] ?? "");
            return Text("0");
        }
        if (path.EndsWith(".php") && action == "1")
            return Text(string.Join(":", Board(path).Select(s => s.Name + "=" + s.Value).Prepend("0")));
        return Text("OK");
    }
}
