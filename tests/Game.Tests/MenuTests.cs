using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : TestBase
{
    /// <summary>Records the messages the menus send.</summary>
    public class Rx : MonoBehaviour
    {
        public List<string> got = new List<string>();
        void OnPause() => got.Add("OnPause");
        void OnResume() => got.Add("OnResume");
        void OnEndLevel() => got.Add("OnEndLevel");
        void DisableAll(Transform t) => got.Add("DisableAll " + t.name);
    }

    static Rx rx;

    /// <summary>The main camera (input, back key, fades, blur) with the menu buttons and a recorder.</summary>
    static GameObject Cam(string name = "Day1_Camera")
    {
        var c = Scenes.Camera(name);
        c.AddComponent<MouseButtons>();
        rx = c.AddComponent<Rx>();
        return c;
    }

    /// <summary>A tappable object (1x1 box) at a local position.</summary>
    static GameObject Obj(string name, Transform parent, float x, float y = 0, string tag = "Untagged")
    {
        var g = Scenes.Add(name, parent, typeof(BoxCollider2D));
        g.transform.localPosition = new Vector3(x, y, 0);
        g.tag = tag;
        return g;
    }

    static void Tap(GameObject g) => Host.Tap(g.transform.position);
    static string Next => PlayerPrefs.GetString("NextLevel");

    [Fact]
    public void J4_ButtonsShrinkWhileHeldAndLoadByNameAndByTag()
    {
        GameObject menu = null, play = null, day2 = null;
        Load("Day1", () =>
        {
            Cam();
            menu = Obj("mainMenu_Button", null, 2);
            play = Obj("play_Button", Scenes.Add("Night", Scenes.Add("3", null).transform).transform, 4, 0, "levelSelect");
            day2 = Obj("Day2", null, -2, 0, "levelMenu");
        });
        Host.Frames(2);
        Host.MouseDown(Host.ScreenPoint(menu.transform.position));
        Host.Step();
        Assert.Equal(0.95f, menu.transform.localScale.x, 4);
        Host.MouseUp(Host.ScreenPoint(menu.transform.position));
        Host.Step();
        Assert.Equal(1f, menu.transform.localScale.x);
        Assert.Equal("MainMenu", Next);

        Tap(play);
        Assert.Equal("Night3", Next);
        Tap(day2);
        Assert.Equal("Day2", Next);
    }

    [Fact]
    public void J4_OtherTapsDescribeOpenAdsAndQuit()
    {
        GameObject item = null, ad = null, quit = null;
        Load("MainMenu", () =>
        {
            Cam("MainMenu_Camera");
            item = Obj("item", rx.transform, 2, 0, "description");
            ad = Obj("www.example.org", null, -2, 0, "ads");
            quit = Obj("quit", null, 4);
        });
        Host.Frames(2);
        Tap(item);
        Assert.Equal(new[] { "DisableAll item" }, rx.got);
        Tap(ad);
        Assert.Equal(new[] { "www.example.org" }, Host.OpenedUrls);
        Tap(quit);
        Assert.True(Host.QuitRequested);
    }
}
