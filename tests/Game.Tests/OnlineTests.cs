/*
 * Online feature tests: leaderboard registration, GUI high score demos, comment posting,
 * downloaded ads and device info. They run against a shared GameServer and a URL where nothing
 * listens. Tests that need a scene build it in Load, then drive the components with SendMessage,
 * activation changes, GUI presses and taps. They check alerts, PlayerPrefs and what the server
 * received. The server is static and shared, so each test uses its own PHP path or reads only the
 * latest entry.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J18-J22: the online scripts against the server stand-in, and the device stand-in.</summary>
public class OnlineTests : TestBase
{
    static readonly GameServer server = new GameServer();
    /// <summary>
    /// Port 1 on loopback has no listener, so requests there fail and exercise the no-connection
    /// paths.
    /// </summary>
    const string Off = "http://127.0.0.1:1/"; // nothing listens there

    static GameObject Go(string n, Transform p, params System.Type[] c) => Scenes.Add(n, p, c);
    /// <summary>
    /// Creates an InputField child with preset text so forms can start filled or empty.
    /// </summary>
    static Transform Field(string n, Transform p, string text = "")
    {
        var t = Go(n, p, typeof(InputField)).transform;
        t.GetComponent<InputField>().text = text;
        return t;
    }
    static string Of(Transform t) => t.GetComponent<InputField>().text;
    /// <summary>
    /// Adds a Home_Alerts whose visible clip takes the alert's own name, so Playing can check it by
    /// name.
    /// </summary>
    static Transform Alert(string n)
    {
        var a = Go(n, null, typeof(Animation), typeof(Home_Alerts)).GetComponent<Home_Alerts>();
        a.visible = Scenes.Clip(n, 1);
        a.InVisible = Scenes.Clip(n + "Out", 1);
        return a.transform;
    }
    static bool Playing(Transform t) => t.animation.IsPlaying(t.name);
    static Transform Panel(out Transform t)
    {
        Scenes.MainMenu();
        t = Go("panel", null).transform;
        t.gameObject.SetActive(false);
        return t;
    }
    /// <summary>
    /// Toggling the object off and on reruns its enable logic; three frames let the probe and
    /// requests complete.
    /// </summary>
    static void Reopen(Component c)
    {
        c.gameObject.SetActive(false);
        c.gameObject.SetActive(true);
        Host.Frames(3);
    }

    [Fact]
    public void J18_LeaderboardRegistersSubmitsAndFillsTheBoard()
    {
        Host.Platform = RuntimePlatform.Android;
        PlayerPrefs.SetInt("TotalScore", 700);
        // Seeds the board with Zed at 900 before Ann submits her 700 total score.
        server.Add("/j18.php", "Zed", 900);
        SendScore s = null;
        Load("MainMenu", () =>
        {
            s = Panel(out var t).gameObject.AddComponent<SendScore>();
            s.registering = Go("registering", t).transform;
            s.leadetboard = Go("board", t).transform;
            s.username = Field("u", t);
            s.email = Field("e", t, "a@b.c");
            s.phone = Field("p", t, "0912");
            s.scores = Go("scores", t).transform;
            s.userNames = Go("names", t).transform;
            for (int i = 0; i < 3; i++) { Go("" + i, s.scores, typeof(Text)); Go("" + i, s.userNames, typeof(Text)); }
            s.myRank = Go("rank", t, typeof(Text)).transform;
            (s.registerComplete_alert, s.noConnection_alert, s.fillAll_alert) = (Alert("done"), Alert("offline"), Alert("fill"));
            s.toolTip = Go("tip", t, typeof(Animation)).transform;
            s.toolTip.animation.AddClip(Scenes.Clip("Home_Alert_Visible", 1), "Home_Alert_Visible");
            s.loading = Go("loading", t, typeof(SpriteRenderer)).transform;
            s.probeURL = server.Url;
            s.LeaderBoards = Go("lb", null, typeof(crLeaderboardsCS)).GetComponent<crLeaderboardsCS>();
            s.LeaderBoards.onlinePHPURL = server.Url + "j18.php";
            s.LeaderBoards.serverManageMent = t;
        });
        Host.Step();
        s.gameObject.SetActive(true);
        Assert.True(s.registering.gameObject.activeSelf && s.toolTip.animation.isPlaying);
        s.SendMessage("SendUserData");
        // The username is still empty, so sending shows the fill-all alert and nothing is sent.
        Assert.True(Playing(s.fillAll_alert));

        s.username.GetComponent<InputField>().text = "Ann";
        s.SendMessage("SendUserData");
        // Reopening while the probe is pending and sending again must still end in one
        // registration.
        s.gameObject.SetActive(false); // closed while the probe is pending
        s.gameObject.SetActive(true);
        s.SendMessage("SendUserData");
        Host.Frames(3);
        Assert.False(s.gameObject.activeSelf);
        Assert.True(Playing(s.registerComplete_alert));
        Assert.Equal("Ann a@b.c 0912", PlayerPrefs.GetString("UserName") + " " + PlayerPrefs.GetString("Email") + " " + PlayerPrefs.GetString("Phone"));
        // Ann's entry is second on the board, after the seeded Zed, and carries the device ID.
        Assert.Equal(new GameServer.Score("Ann", 700, Host.Device.Id), server.Board("/j18.php")[1]);

        Reopen(s);
        Assert.True(s.leadetboard.gameObject.activeSelf);
        // The three rows read Ann, Zed, Ann; the rank text is enabled too.
        Assert.Equal("Ann=700 Zed=900 Ann=700", string.Join(" ", Enumerable.Range(0, 3).Select(i =>
            s.userNames.GetChild(i).GetComponent<Text>().text + "=" + s.scores.GetChild(i).GetComponent<Text>().text)));
        Assert.True(s.myRank.GetComponent<Text>().enabled);

        // With the probe pointed at the dead port, reopening plays the no-connection alert.
        s.probeURL = Off;
        Reopen(s);
        Assert.True(Playing(s.noConnection_alert));
    }

    [Fact]
    public void J19_HighScoreAndLeaderboardDemosSubmitViewAndGoBack()
    {
        var hs = Go("hs", null, typeof(crHighScoresCS)).GetComponent<crHighScoresCS>();
        hs.onlinePHPURL = server.Url + "j19.php";
        var lb = Go("lb", null, typeof(crLeaderboardsCS)).GetComponent<crLeaderboardsCS>();
        (lb.onlinePHPURL, lb.serverManageMent) = (server.Url + "j19lb.php", lb.transform);
        Go("hsDemo", null, typeof(HighScoreDemoObj)).GetComponent<HighScoreDemoObj>().HighScores = hs;
        Go("lbDemo", null, typeof(LeaderboardDemoObj)).GetComponent<LeaderboardDemoObj>().Leaderboard = lb;
        Host.Step();
        Host.TypeGui("Ann");
        // The index 1 targets the second demo's text field, and likewise for the second Submit.
        Host.TypeGui("Bob", 1);
        Host.PressGuiButton("Submit");
        Host.Step();
        // The score shown is the entry just after Ann's text field in the draw list; Substring(6)
        // drops the "Label:" prefix.
        int shown = int.Parse(Host.GuiDrawn[Host.GuiDrawn.ToList().IndexOf("TextField:Ann") + 1].Substring(6));
        Assert.Equal(new[] { "Ann=" + shown }, server.Board("/j19.php").Select(x => x.Name + "=" + x.Value));
        Host.PressGuiButton("Submit", 1);
        Host.Step();
        Assert.Equal("Bob", server.Board("/j19lb.php").Single().Name);

        // View is locked for 3 s after Submit, so only the second press after Host.Run(3) opens
        // the window.
        Host.PressGuiButton("View"); // locked for 3 s after the submit
        Host.Frames(2);
        Assert.DoesNotContain("Window:High Scores", Host.GuiDrawn);
        Host.Run(3);
        Host.PressGuiButton("View");
        Host.Frames(2);
        Assert.Equal(new[] { "Window:High Scores", "Label:Ann", $"Label:{shown}", "Button:Back" }, Host.GuiDrawn.Take(4));
        Assert.DoesNotContain("Box:High Scores demo", Host.GuiDrawn);
        Host.PressGuiButton("Back");
        Host.Frames(2);
        Assert.Equal(new[] { "Box:High Scores demo", "Box:Leader boards demo" }, Host.GuiDrawn.Where(d => d.StartsWith("Box")));

        Host.PressGuiButton("View", 1);
        Host.Frames(2);
        Assert.Equal("Button:Back", Host.GuiDrawn.Last());
        Host.PressGuiButton("Back");
        Host.Frames(2);
        Assert.Contains("Box:Leader boards demo", Host.GuiDrawn);
    }

    [Fact]
    public void J20_CommentRestoresSavesPostsAndClosesOnCommentOk()
    {
        // Each saved value equals its own key, so the restored fields are easy to check; the
        // comment field stays empty.
        foreach (var k in new[] { "Name_Comment", "Email_Comment", "Phone_Comment" }) PlayerPrefs.SetString(k, k);
        SendComment c = null;
        Load("MainMenu", () =>
        {
            var t = Go("form", Panel(out _).transform).transform;
            c = t.gameObject.AddComponent<SendComment>();
            (c.name, c.email, c.phone, c.comment) = (Field("n", t), Field("e", t), Field("p", t), Field("c", t));
            (c.comment_alert, c.noConnection_alert, c.loading) = (Alert("sent"), Alert("offline"), Go("l", t, typeof(SpriteRenderer)).transform);
            c.urlComment = server.Url + "comment";
        });
        var panel = c.transform.parent.gameObject;
        Host.Step();
        panel.SetActive(true);
        Assert.Equal("Name_Comment Email_Comment Phone_Comment ", string.Join(" ", new[] { c.name, c.email, c.phone, c.comment }.Select(Of)));
        c.comment.GetComponent<InputField>().text = "hello";
        c.SendMessage("SaveComment"); // what the send button's click sends
        Assert.Equal("hello", PlayerPrefs.GetString("Comment"));
        var posted = server.Comments.Last();
        // The server receives the phone number under "mobile", and the comment ends with two
        // spaces and "hello".
        Assert.Equal("Name_Comment Email_Comment Phone_Comment", posted["name"] + " " + posted["email"] + " " + posted["mobile"]);
        Assert.EndsWith("  hello", posted["comment"]);
        // The sent alert plays at 0.9 s and the panel closes before 1.1 s.
        Host.Run(0.9f);
        Assert.True(Playing(c.comment_alert) && panel.activeSelf);
        Host.Run(0.2f);
        Assert.False(panel.activeSelf);

        c.urlComment = Off;
        panel.SetActive(true);
        c.SendMessage("SaveComment");
        Host.Run(0.5f);
        // With no server the no-connection alert plays instead, and the panel stays open 2.5 s
        // later.
        Assert.True(Playing(c.noConnection_alert) && !Playing(c.comment_alert));
        Host.Run(2);
        Assert.True(panel.activeSelf);
    }

    [Fact]
    public void J21_AdDownloadsShowsOpensItsLinkOnTapAndSlidesOut()
    {
        GameObject ad = null, site = null;
        Load("MainMenu", () =>
        {
            Scenes.MainMenu().AddComponent<MouseButtons>();
            ad = Go("ad", null, typeof(SpriteRenderer), typeof(Animation), typeof(Ads), typeof(DownloadImage));
            ad.tag = "ads";
            ad.transform.position = new Vector3(-3, 0);
            foreach (var n in new[] { "AdsUp", "AdsDown" }) ad.animation.AddClip(Scenes.Clip(n, 0.5f), n);
            ad.GetComponent<DownloadImage>().url = server.Url.TrimEnd('/') + GameServer.AdPath;
            site = Go("site", null, typeof(BoxCollider2D), typeof(Open_URL));
            site.transform.position = new Vector3(3, 0);
            site.GetComponent<Open_URL>().url = "http://site.example";
        });
        Assert.True(Host.RunUntil(() => ad.animation.IsPlaying("AdsUp")));
        var sprite = ad.GetComponent<SpriteRenderer>().sprite;
        // The downloaded image becomes a 4 by 2 sprite, and the ad object is renamed to its link.
        Assert.Equal((4f, 2f), (sprite.rect.width, sprite.rect.height));
        Assert.Equal("http://ads.example/offer", ad.name);
        Assert.True(ad.collider2D.isTrigger);

        Host.Tap(ad.transform.position);
        Host.Tap(site.transform.position);
        // Each tap opens only the tapped object's link, in tap order.
        Assert.Equal(new[] { "http://ads.example/offer", "http://site.example" }, Host.OpenedUrls);
        // AdsDown starts between 4.8 and 5 s after the taps, not before.
        Host.Run(4.8f);
        Assert.False(ad.animation.IsPlaying("AdsDown"));
        Host.Run(0.2f);
        Assert.True(ad.animation.IsPlaying("AdsDown"));
    }

    [Fact]
    public void J22_DeviceInfoFillsTheTextsAndTheBridgeReachesTheDevice()
    {
        Host.Platform = RuntimePlatform.Android;
        var t = Enumerable.Range(0, 6).Select(i => Go("t" + i, null, typeof(TextMesh)).GetComponent<TextMesh>()).ToArray();
        var info = Go("info", null, typeof(NewBehaviourScript), typeof(Main)).GetComponent<NewBehaviourScript>();
        (info.t1, info.t2, info.t4, info.t5, info.t6) = (t[0], t[1], t[3], t[4], t[5]);
        Host.Step();
        Assert.Equal(new[] { "" + Host.Device.SdkLevel, Host.Device.OperatingSystem, "", Host.Device.Model, "Handheld", Host.Device.Id }, t.Select(x => x.text));
        // The first device call fetches the current Unity activity; the last ends with ".run".
        Assert.Equal("com.unity3d.player.UnityPlayer.currentActivity", Host.Device.Calls[0]);
        Assert.EndsWith(".run", Host.Device.Calls.Last());
    }
}
