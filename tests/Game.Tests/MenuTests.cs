/*
 * Tests menu and pop-up behaviour across the Day, Night and menu scenes: button taps, the Escape
 * key, pop-ups that pause with fades and blur, level loading, and the level menu's saved progress.
 * Cam sets up the main camera with MouseButtons and the Rx recorder. Each test asserts the order
 * of the messages the camera received. rx is static and replaced on every Cam call, so it always
 * belongs to the latest scene. Requested scene changes are read from PlayerPrefs NextLevel or
 * LevelToPlay, or from Application.loadedLevelName once a load has happened.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : TestBase
{
    // Records the messages the menus send.
    public class Rx : MonoBehaviour
    {
        /// <summary>
        /// Message names are kept in arrival order. DisableAll also records the target's name, so a
        /// test can tell which item asked.
        /// </summary>
        public List<string> got = new List<string>();
        void OnPause() => got.Add("OnPause");
        void OnResume() => got.Add("OnResume");
        void OnEndLevel() => got.Add("OnEndLevel");
        void OnStart_EndPopUp(Transform t) => got.Add("OnStart_EndPopUp");
        void DisableAll(Transform t) => got.Add("DisableAll " + t.name);
    }

    /// <summary>
    /// Replaced by every Cam call.
    /// </summary>
    static Rx rx;

    // The main camera (input, back key, fades, blur) with the menu buttons and a recorder.
    static GameObject Cam(string name = "Day1_Camera")
    {
        var c = Scenes.Camera(name);
        c.AddComponent<MouseButtons>();
        rx = c.AddComponent<Rx>();
        return c;
    }

    // A tappable object (1x1 box) at a local position.
    static GameObject Obj(string name, Transform parent, float x, float y = 0, string tag = "Untagged")
    {
        // The 1x1 box lets a tap at the object's position hit it. The position is local to parent,
        // or the world position when parent is null.
        var g = Scenes.Add(name, parent, typeof(BoxCollider2D));
        g.transform.localPosition = new Vector3(x, y, 0);
        g.tag = tag;
        return g;
    }

    // The menu's back button: up clip (ends with IsUp) and down clip.
    static Animation BackBtn()
    {
        // Placed at x -4. The up clip fires IsUp at its end. J5 expects the blur to hide only when
        // a tap on this button plays the down clip.
        var a = Obj("back", null, -4).AddComponent<Animation>();
        a.AddClip(Scenes.Clip("MainMenu_BackButtun_Up", 0.2f, "IsUp"), "MainMenu_BackButtun_Up");
        a.AddClip(Scenes.Clip("MainMenu_BackButtun_Down", 0.2f), "MainMenu_BackButtun_Down");
        a.gameObject.AddComponent<MainMenu_BackButton_ManageBlur>();
        return a;
    }

    static void Tap(GameObject g) => Host.Tap(g.transform.position);
    /// <summary>
    /// The level a button asked for, read from PlayerPrefs and not from the loaded level.
    /// </summary>
    static string Next => PlayerPrefs.GetString("NextLevel");
    static Transform OnCam(string child) => Camera.main.transform.Find(child);
    /// <summary>
    /// Alpha of a fade sprite under the main camera. Tests wait for exact values such as .99, .8, 1
    /// and 0.
    /// </summary>
    static float Alpha(string fade) => OnCam(fade).GetComponent<SpriteRenderer>().color.a;

    /// <summary>
    /// The press and the release each get a step, so scripts see the key go down and then up
    /// exactly once.
    /// </summary>
    static void Esc() { Host.Press(KeyCode.Escape); Host.Step(); Host.Release(KeyCode.Escape); Host.Step(); }

    // An inactive pop-up; with clips, its PopDown clip ends with DisableGameObject.
    static PopUp Pop(string name, Transform parent, bool clips = true)
    {
        // Created inactive, so whatever activates it opens it. The PopDown clip deactivates the
        // object when it ends.
        var p = Scenes.Add(name, parent, typeof(Animation), typeof(PopUp)).GetComponent<PopUp>();
        if (clips) (p.popUp, p.popDown) = (Scenes.Clip("PopUp", 0.2f), Scenes.Clip("PopDown", 0.2f, "DisableGameObject"));
        p.gameObject.SetActive(false);
        return p;
    }

    [Fact]
    public void J4_ButtonsShrinkWhileHeldAndLoadByNameAndByTag()
    {
        GameObject menu = null, day2 = null;
        Load("Day1", () =>
        {
            Cam();
            menu = Obj("mainMenu_Button", null, 2);
            day2 = Obj("Day2", null, -2, 0, "levelMenu");
        });
        Host.Frames(2);
        // Held down, the button scales to .95. On release it returns to 1 and stores MainMenu as
        // the next level.
        Host.MouseDown(Host.ScreenPoint(menu.transform.position));
        Host.Step();
        Assert.Equal(0.95f, menu.transform.localScale.x, 4);
        Host.MouseUp(Host.ScreenPoint(menu.transform.position));
        Host.Step();
        Assert.Equal(1f, menu.transform.localScale.x);
        Assert.Equal("MainMenu", Next);
        // A levelMenu-tagged object stores its own name, Day2.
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
            // The description item is a child of the camera, and the recorder receives DisableAll
            // with that item.
            item = Obj("item", rx.transform, 2, 0, "description");
            ad = Obj("www.example.org", null, -2, 0, "ads");
            quit = Obj("quit", null, 4);
        });
        Host.Frames(2);
        Tap(item);
        Assert.Equal(new[] { "DisableAll item" }, rx.got);
        // Tapping the ads-tagged object opens its name as a URL, and tapping quit asks the host to
        // quit.
        Tap(ad);
        Assert.Equal(new[] { "www.example.org" }, Host.OpenedUrls);
        Tap(quit);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void J5_EscapeOpensPauseClosesTheTopPanelAndQuitsAfterExitGame()
    {
        PopUp pause = null;
        Load("Day1", () => pause = Pop("pause", Scenes.Add("pause", Cam().transform).transform));
        Host.Frames(2);
        // The first Escape opens pause, sends OnPause and makes pause the back button's only
        // target. A second Escape while Fade1 is still rising sends nothing.
        Esc();
        Assert.True(pause.gameObject.activeSelf);
        Assert.Equal(new[] { "OnPause" }, rx.got);
        Assert.Equal(pause.transform, Find<BackButton>().target.Single());
        Esc();
        Assert.Equal(new[] { "OnPause" }, rx.got);

        // Once Fade1 reaches .99, Escape closes pause. OnResume and OnStart_EndPopUp follow, the
        // fade returns to 0, the target list empties and time scale is 1 again.
        Assert.True(Host.RunUntil(() => Alpha("Fade1") == 0.99f));
        Esc();
        Assert.Equal(new[] { "OnPause", "OnResume", "OnStart_EndPopUp" }, rx.got);
        Assert.True(Host.RunUntil(() => !pause.gameObject.activeSelf && Alpha("Fade1") == 0));
        Assert.Empty(Find<BackButton>().target);
        Assert.Equal(1, Time.timeScale);

        // After OnExitGame, Escape with no panel open quits.
        Camera.main.SendMessage("OnExitGame");
        Esc();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void J5_WithoutPanelsEscapeLoadsBackOnceOrOpensExitButNotAfterALoss()
    {
        // In MainMenu, Escape goes to LastLevelLoaded. In LevelMenu it goes to the backButton name
        // once, and the second press sends OnEndLevel. In Day1 it opens the inactive exit child,
        // but not after OnLoseLevel.
        PlayerPrefs.SetString("LastLevelLoaded", "Intro");
        Load("MainMenu", () => Cam("MainMenu_Camera"));
        Host.Frames(2);
        Esc();
        Assert.Equal("Intro", Next);
        Load("LevelMenu", () => Cam("LevelMenu_Camera").GetComponent<BackButton>().backButton = "MainMenu");
        Host.Frames(2);
        Esc();
        Assert.Equal("MainMenu", Next);
        Esc();
        Assert.Equal(new[] { "OnEndLevel" }, rx.got);
        Load("Day1", () => Scenes.Add("exit", Cam().transform).SetActive(false));
        Host.Frames(2);
        var exit = OnCam("exit").gameObject;
        Esc();
        Assert.True(exit.activeSelf);
        exit.SetActive(false);
        Camera.main.SendMessage("OnLoseLevel");
        Esc();
        Assert.False(exit.activeSelf);
    }

    [Fact]
    public void J5_BackButtonHidesTheBlurOnlyAfterItsUpClip()
    {
        PopUp win = null;
        Animation back = null;
        Load("MainMenu", () =>
        {
            Cam("MainMenu_Camera");
            win = Pop("win", null);
            (win.pause, win.blurOn) = (false, true);
            back = BackBtn();
            var go = Obj("go", win.transform, 2).AddComponent<GoToNextScene>();
            go.popUp = win.transform;
            go.backButton = back.transform;
            go.back_onPopUp = true;
        });
        Host.Frames(2);
        // A tap before the pop-up opens plays no down clip. Opening it plays the up clip, and 0.5
        // s later the blur's collider blocks taps.
        Tap(back.gameObject);
        Assert.False(back.IsPlaying("MainMenu_BackButtun_Down"));
        win.gameObject.SetActive(true);
        Assert.True(back.IsPlaying("MainMenu_BackButtun_Up"));
        Host.Run(0.5f);
        var blur = OnCam("Blur");
        Assert.True(blur.collider2D.enabled);
        // Now the tap plays the down clip and Blur_InVisible, and turns the blur collider off.
        Tap(back.gameObject);
        Assert.True(back.IsPlaying("MainMenu_BackButtun_Down"));
        Assert.True(blur.animation.IsPlaying("Blur_InVisible"));
        Assert.False(blur.collider2D.enabled);
    }

    [Fact]
    public void J6_PopUpPausesFadesBlursAndRegistersThenClosesBack()
    {
        PopUp help = null;
        GameObject open = null;
        GraphicRaycaster ui = null;
        Load("Day1", () =>
        {
            Cam();
            new GameObject("player") { tag = "Player" };
            help = Pop("help", null);
            // Opening moves x and y to the camera centre but keeps z at -9.5.
            help.transform.position = new Vector3(3, 3, -9.5f);
            help.blurOn = help.blurOff = true;
            // So closing this pop-up must not send OnStart_EndPopUp, which the last assert checks.
            help.sendOnStart_EndPopUp = false;
            Obj("closePopUp_Button", help.transform, 2, 1);
            open = Obj("open", null, -3);
            open.AddComponent<Open_PopUp>().popUp = help.transform;
            ui = new GameObject("ui", typeof(GraphicRaycaster), typeof(DisableUI_OnPopUp)).GetComponent<GraphicRaycaster>();
        });
        Host.Frames(2);
        // Opening sets time scale to .0001 and not 0, enables the blur collider, disables the
        // GraphicRaycaster through DisableUI_OnPopUp and registers the pop-up.
        Tap(open);
        var blur = OnCam("Blur");
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.Equal(new Vector3(0, 0, -9.5f), help.transform.position);
        Assert.True(blur.collider2D.enabled);
        Assert.False(ui.enabled);
        Assert.Equal(help.transform, Find<BackButton>().target.Single());
        Assert.True(Host.RunUntil(() => Alpha("Fade1") == 0.99f));

        // Closing restores time scale 1, the blur and the UI, empties the target list and fades
        // Fade1 back to 0.
        Tap(help.transform.Find("closePopUp_Button").gameObject);
        Assert.True(Host.RunUntil(() => !help.gameObject.activeSelf));
        Assert.Equal(1, Time.timeScale);
        Assert.False(blur.collider2D.enabled);
        Assert.True(ui.enabled);
        Assert.Empty(Find<BackButton>().target);
        Assert.True(Host.RunUntil(() => Alpha("Fade1") == 0));
        Assert.DoesNotContain("OnStart_EndPopUp", rx.got);
    }

    [Fact]
    public void J6_HelpStaysShutAboveY10AndAChildPopUpHidesItsParent()
    {
        GameObject player = null, holder = null, open = null;
        Load("Night1", () =>
        {
            Cam();
            player = new GameObject("player") { tag = "Player" };
            // With the player at y 12, the automatic open after 1 s does not happen, and holder
            // stays inactive.
            player.transform.position = new Vector3(0, 12);
            holder = new GameObject("holder");
            holder.SetActive(false);
            // The child box is active inside the inactive holder. Opening registers holder, and
            // the child's close button hides holder.
            Pop("box", holder.transform, false).isChild = true;
            holder.transform.Find("box").gameObject.SetActive(true);
            Obj("closePopUp_Button", holder.transform.Find("box"), 2, 1);
            open = Obj("open", null, -3);
            var o = open.AddComponent<Open_PopUp>();
            o.popUp = holder.transform;
            o.help = true;
            o.openAuto_Delay = 1;
        });
        Host.Run(1.5f);
        Assert.False(holder.activeSelf);
        player.transform.position = Vector3.zero;
        Tap(open);
        Assert.Equal(holder.transform, Find<BackButton>().target.Single());
        Tap(holder.transform.Find("box/closePopUp_Button").gameObject);
        Assert.False(holder.activeSelf);
        Assert.Empty(Find<BackButton>().target);

        // Out fades Fade1 to 1. Lose on Fade2 rises to .8 and falls back to 0, and a second Lose
        // enables its renderer again.
        Camera.main.SendMessage("Out");
        Assert.True(Host.RunUntil(() => Alpha("Fade1") == 1));
        OnCam("Fade2").SendMessage("Lose");
        Assert.True(Host.RunUntil(() => Alpha("Fade2") == 0.8f));
        Assert.True(Host.RunUntil(() => Alpha("Fade2") == 0));
        OnCam("Fade2").SendMessage("Lose");
        Host.Step();
        Assert.True(OnCam("Fade2").renderer.enabled); // shown again after In hid it
    }

    // A button inside the pop-up that leaves for the level once the pop-up has closed.
    static GoToNextScene Leave(PopUp win, string level)
    {
        // A button inside the pop-up. J7 expects levelName to load only after the pop-up has
        // closed.
        var g = Obj("go", win.transform, 2).AddComponent<GoToNextScene>();
        g.popUp = win.transform;
        g.levelName = level;
        return g;
    }

    [Fact]
    public void J7_LeavingClosesThePopUpThenShowsTheBlurThenLoads()
    {
        PopUp win = null;
        Animation back = null;
        // Registers how LevelMenu is built when it is loaded.
        Host.Scene("LevelMenu", () => Cam("LevelMenu_Camera"));
        Load("MainMenu", () =>
        {
            Cam("MainMenu_Camera");
            win = Pop("win", null);
            back = BackBtn();
            var go = Leave(win, "LevelMenu");
            go.blurOn = go.back_onEndPopUp = true;
            go.backButton = back.transform;
        });
        Host.Frames(2);
        win.gameObject.SetActive(true);
        Assert.True(Host.RunUntil(() => Alpha("Fade1") == 0.99f));
        // The tap sends OnEndLevel at once. After the pop-up closes, the back button plays its
        // down clip and the blur shows, and the load follows within 0.3 s.
        Tap(win.transform.Find("go").gameObject);
        Assert.Equal(new[] { "OnEndLevel" }, rx.got);
        Assert.True(Host.RunUntil(() => !win.gameObject.activeSelf));
        Assert.True(back.IsPlaying("MainMenu_BackButtun_Down"));
        Assert.True(OnCam("Blur").collider2D.enabled);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Host.Run(0.3f);
        Assert.Equal("LevelMenu", Application.loadedLevelName);
    }

    [Fact]
    public void J7_BackKeyLeavesOnlyWhereAllowed()
    {
        PopUp stay = null, leave = null;
        Host.Scene("Day1", () => Cam());
        Load("LevelMenu", () =>
        {
            Cam("LevelMenu_Camera");
            Leave(stay = Pop("stay", null), "Day1");
            Leave(leave = Pop("leave", null), "Day1").onBackButton = true;
        });
        Host.Frames(2);
        // stay lacks onBackButton, so Escape only closes it and the scene stays LevelMenu. leave
        // also loads Day1.
        foreach (var (win, level) in new[] { (stay, "LevelMenu"), (leave, "Day1") })
        {
            win.gameObject.SetActive(true);
            Assert.True(Host.RunUntil(() => Alpha("Fade1") == 0.99f));
            Esc();
            Assert.True(Host.RunUntil(() => !win.gameObject.activeSelf && Alpha("Fade1") == 0));
            Assert.Equal(level, Application.loadedLevelName);
        }
    }

    [Fact]
    public void J8_ContinueLoadsTheSavedLevelAndIsGoneAtDay4()
    {
        // The same builder serves both loads. With LevelToPlay at Day4 the continue button is
        // gone.
        System.Action menu = () => Obj("continue", Cam("MainMenu_Camera").transform, 2).AddComponent<Continue_Button>();
        Host.Scene("Day2", () => Cam());
        PlayerPrefs.SetString("LevelToPlay", "Day2");
        Load("MainMenu", menu);
        Host.Frames(2);
        Tap(Find<Continue_Button>().gameObject);
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Day2"));
        PlayerPrefs.SetString("LevelToPlay", "Day4");
        Load("MainMenu", menu);
        Host.Frames(2);
        Assert.Null(Find<Continue_Button>());
    }

    [Fact]
    public void J9_LevelMenuLightsFinishedRowsMedalsAndFlagAndAnimates()
    {
        // Row i holds Night i and Day i. Each finished stage lights as many medals as its saved
        // count: Night1 2 lights two, Day1 3 lights three, Night2 1 lights one. Day2, the level to
        // play, stays dark, and rows 1 and 2 show their flags.
        PlayerPrefs.SetString("LevelToPlay", "Day2");
        PlayerPrefs.SetInt("Day1_Medal", 3);
        PlayerPrefs.SetInt("Night1_Medal", 2);
        PlayerPrefs.SetInt("Night2_Medal", 1);
        GameObject menu = null;
        GameObject Dark(string name, Transform parent)
        {
            var g = Scenes.Add(name, parent, typeof(SpriteRenderer));
            g.renderer.enabled = false;
            return g;
        }
        System.Action scene = () =>
        {
            Cam("LevelMenu_Camera");
            menu = new GameObject("levels", typeof(LevelMenu), typeof(Animation), typeof(LevelMenu_UIAnimation));
            var ui = menu.GetComponent<LevelMenu_UIAnimation>();
            menu.animation.AddClip(ui.enter = Scenes.Clip("enter", 1), "enter");
            menu.animation.AddClip(ui.exit = Scenes.Clip("exit", 1), "exit");
            for (int i = 1; i < 4; i++)
            {
                var row = Scenes.Add(i + "", menu.transform);
                // Rows at y -2, 0 and 2.
                row.transform.localPosition = new Vector3(0, 2 * i - 4);
                foreach (var (stage, x) in new[] { ("Night", -3), ("Day", 3) })
                {
                    var st = Dark(stage, row.transform);
                    for (int m = 1; m < 4; m++) Dark(m + "", st.transform);
                    Obj("play_Button", st.transform, x, 0, "levelSelect").SetActive(false);
                }
                var flag = Dark("flag", row.transform).AddComponent<SpriteAnimator>();
                flag.sp = new[] { Resources.Load<Sprite>("flag") };
                flag.enableOnStart = -1;
            }
        };
        Load("LevelMenu", scene);
        Host.Frames(2);
        // The path relative to menu, with a leading slash.
        string Path(Transform t) => t == menu.transform ? "" : Path(t.parent) + "/" + t.name;
        Assert.Equal(new[] { "/1/Night", "/1/Night/1", "/1/Night/2", "/1/Day", "/1/Day/1", "/1/Day/2", "/1/Day/3", "/1/flag",
                "/2/Night", "/2/Night/1", "/2/flag" },
            menu.GetComponentsInChildren<SpriteRenderer>().Where(r => r.enabled).Select(r => Path(r.transform)));
        Assert.Empty(menu.GetComponentsInChildren<BoxCollider2D>());
        Assert.True(menu.animation.IsPlaying("enter"));

        // With GameOver set, all six play buttons get colliders. Tapping row 3's Night button
        // stores Night3 and plays exit.
        PlayerPrefs.SetString("LevelToPlay", "Day4");
        PlayerPrefs.SetString("GameOver", "true");
        Load("LevelMenu", scene);
        Host.Frames(2);
        Assert.Equal(6, menu.GetComponentsInChildren<BoxCollider2D>().Length);
        Tap(menu.transform.Find("3/Night/play_Button").gameObject);
        Assert.Equal("Night3", Next);
        Assert.True(menu.animation.IsPlaying("exit"));
    }

    [Fact]
    public void J10_WinningMovesLevelToPlayOnUntilGameOver()
    {
        // Each pair gives the loaded level and the LevelToPlay that SaveNextLevelName must store.
        // Night1 is checked with GameOver set and must then store Day4.
        foreach (var (level, next) in new[] { ("Night2", "Day2"), ("Day2", "Night3"), ("Day3", "Day4"), ("Night1", "Day4") })
        {
            if (level == "Night1") PlayerPrefs.SetString("GameOver", "true");
            Load(level, () => Cam());
            Host.Step();
            Find<Transition>().SendMessage("SaveNextLevelName");
            Assert.Equal(next, PlayerPrefs.GetString("LevelToPlay"));
        }
    }
}
