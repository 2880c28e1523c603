/*
 * Checks the intro, the main-menu scene transition and tap routing by registering scenes through
 * Host and Scenes, loading one, and stepping frames. Recorder components log the messages that
 * reach their objects, and the tests compare those logs in order. Scenes the code moves to are
 * registered before the first Load so that the switch can find them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : TestBase
{
    [Fact]
    public void J1_IntroPlaysItsClipsSpeedsUpOnTapAndLoadsMainMenu()
    {
        // MainMenu is registered first so the intro can switch to it when it ends.
        Host.Scene("MainMenu", () => Scenes.MainMenu());
        Load("Intro", () => Scenes.Intro(1, 1));
        var intro = Find<Manage_Intro_Animation>();
        Host.Frames(2);
        Assert.True(intro.animation.IsPlaying("Intro1"));
        Assert.False(Find<Music>());

        // A tap speeds Intro1 to 3 and disables the collider; Intro2 then plays at speed 1 with
        // the collider back on.
        Host.Tap(intro.transform.position);
        Assert.Equal(3, intro.animation["Intro1"].speed);
        Assert.False(intro.collider2D.enabled);

        Assert.True(Host.RunUntil(() => intro.animation.IsPlaying("Intro2")));
        Assert.Equal(1, intro.animation["Intro2"].speed);
        Assert.True(intro.collider2D.enabled);

        Assert.True(Host.RunUntil(() => Application.loadedLevelName == "MainMenu"));
        Host.Frames(2);
        // Exactly one Transition and one Music exist after the switch.
        Assert.Single(Object.FindObjectsOfType(typeof(Transition)));
        Assert.Single(Object.FindObjectsOfType(typeof(Music)));
    }

    [Fact]
    public void J1_MainLeavesTheAndroidBridgeAloneOffAndroid()
    {
        new GameObject("main", typeof(Main));
        Host.Step();
        // Off Android, starting Main makes no device calls.
        Assert.Empty(Host.Device.Calls);
    }

    [Fact]
    public void J2_SceneChangePlaysTheBoardsShowsProgressAndSavesTheLastLevel()
    {
        var seen = new System.Collections.Generic.List<string>();
        Host.Scene("Day1", () => Scenes.Camera("Day1_Camera"));
        Load("MainMenu", () => Scenes.Add("nested", Scenes.MainMenu().transform, typeof(Recorder)));
        Host.Frames(2);
        var transition = Find<Transition>();
        var board = transition.board.animation;
        Assert.Equal("Board_Open", board.clip.name);

        transition.SendMessage("NextLevelToLoad", "Day1");
        // The nested Recorder gets OnStartLevel and then OnEndLevel synchronously, before any
        // frame runs.
        Assert.Equal(new[] { "OnStartLevel", "OnEndLevel" }, Find<Recorder>().got);
        Host.Step();
        Assert.True(board.IsPlaying("Board_Close"));

        var text = transition.loading_text.GetComponent<Text>();
        var bar = transition.loading_bar.GetComponent<Image>();
        Assert.True(Host.RunUntil(() =>
        {
            // Samples text and fill every frame while the loading panel is shown; Distinct
            // collapses repeated frames to 0, 25, 50 and 75 percent.
            if (transition.loading_obj.gameObject.activeSelf) seen.Add(text.text + " " + bar.fillAmount);
            return Application.loadedLevelName == "Day1";
        }));
        Assert.Equal(new[] { "0% 0", "25% 0.25", "50% 0.5", "75% 0.75" }, seen.Distinct());
        // LastLevelLoaded holds the scene that was left, not the one loaded.
        Assert.Equal("MainMenu", PlayerPrefs.GetString("LastLevelLoaded"));

        // Three frames later the text reads 100%, the panel is hidden and the board opens again.
        Host.Frames(3);
        Assert.Equal("100%", text.text);
        Assert.False(transition.loading_obj.gameObject.activeSelf);
        Assert.True(board.IsPlaying("Board_Open"));
    }

    [Fact]
    public void J3_TapsReachTheCameraTheHitObjectAndItsAncestors()
    {
        Recorder cam = null, parent = null, child = null;
        Load("MainMenu", () =>
        {
            cam = Scenes.MainMenu().AddComponent<Recorder>();
            parent = new GameObject("parent", typeof(Recorder)).GetComponent<Recorder>();
            var c = Scenes.Add("child", parent.transform, typeof(Recorder), typeof(BoxCollider2D));
            c.GetComponent<BoxCollider2D>().size = new Vector2(8, 8);
            child = c.GetComponent<Recorder>();
        });
        Host.Frames(2);
        // Clears the messages logged during start-up so that only the taps below are compared.
        foreach (var r in new[] { cam, parent, child }) r.got.Clear();

        Host.MouseDown(Host.ScreenPoint(Vector3.zero));
        Host.Frames(2);
        Host.MouseUp(Host.ScreenPoint(Vector3.zero));
        Host.Step();
        // The origin falls inside the child's 8 by 8 box: the camera gets the plain messages, and
        // the child gets both kinds while its parent gets only the Child_ ones.
        Assert.Equal(new[] { "OnClickDown", "OnClick", "OnClickUp" }, cam.got);
        Assert.Equal(new[] { "OnClickDown", "Child_OnClickDown", "OnClick", "Child_OnClick", "OnClickUp", "Child_OnClickUp" }, child.got);
        Assert.Equal(new[] { "Child_OnClickDown", "Child_OnClick", "Child_OnClickUp" }, parent.got);

        child.got.Clear();
        Host.MouseDown(Host.ScreenPoint(Vector3.zero));
        Host.Step();
        // Releasing at a different point leaves the child with only the two down messages.
        Host.MouseUp(Host.ScreenPoint(new Vector3(1.5f, 0.8f)));
        Host.Step();
        Assert.Equal(new[] { "OnClickDown", "Child_OnClickDown" }, child.got);
    }
}
