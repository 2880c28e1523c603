/*
 * Checks settings, menu, exit, biography, upgrade and total-score behaviour. Each test builds its
 * scene inside a Load callback and keeps the components it needs in locals. It then drives Host
 * with steps, timed runs, taps and Escape presses, and asserts on PlayerPrefs,
 * EncryptedPlayerPrefs, transforms, sprites and audio. Box, Add and Pop are the shared builders:
 * Box adds a BoxCollider2D so Tap has something to hit at the object's position, and Pop yields a
 * PopUp that starts inactive with fading off. Keys saved before Load, or by an earlier build in
 * the same test, carry into the next scene, so several tests rebuild a scene to see how saved
 * state changes it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : TestBase
{
    /// <summary>
    /// Appends BoxCollider2D to whatever types the caller asks for, so every box can be tapped. The
    /// position is local, so Box("replay_Button", pop.transform, -2, 0) sits 2 units left of its
    /// popup and moves with it.
    /// </summary>
    static GameObject Box(string name, Transform parent, float x, float y, params Type[] types)
    {
        var go = Scenes.Add(name, parent, types.Append(typeof(BoxCollider2D)).ToArray());
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }
    /// <summary>
    /// Creates the object with the extra types first, then adds T and returns it so the caller can
    /// set its fields directly.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, params Type[] types) where T : Component =>
        Scenes.Add(name, parent, types).AddComponent<T>();
    /// <summary>
    /// Taps at the component's world position, so the target needs a collider at that point, as Box
    /// provides.
    /// </summary>
    static void Tap(Component c) => Host.Tap(c.transform.position);
    /// <summary>
    /// Holds Escape for one frame and releases it for one frame, so both the key-down and the
    /// key-up are processed before the next action.
    /// </summary>
    static void Escape() { Host.Press(KeyCode.Escape); Host.Step(); Host.Release(KeyCode.Escape); Host.Step(); }
    /// <summary>
    /// Turning off the fade and deactivating the popup lets a test open it by hand or with Escape
    /// and check it at once.
    /// </summary>
    static PopUp Pop(string name, Transform parent)
    {
        var p = Add<PopUp>(name, parent);
        p.fadeOn = false;
        p.gameObject.SetActive(false);
        return p;
    }

    [Fact]
    public void J11_SquareSlidesAndSavesDefaultSoundTurnsItOn()
    {
        // These locals are filled inside the Load callback and read only after Load returns.
        Setting_Square_OnClick sq = null; DefaultSound reset = null; AudioSource sfx = null;
        Load("MainMenu", () =>
        {
            Scenes.MainMenu();
            // The row's name is the PlayerPrefs key the assertions read, so the square is expected
            // to save under its parent's name.
            var row = new GameObject("SFXVolume").transform;
            sq = Box("square", row, 0, 0).AddComponent<Setting_Square_OnClick>();
            sq.on = Scenes.Add("on", row).transform;
            sq.off = Scenes.Add("off", row).transform;
            // Off lies 2 units right of on; with speed 0.5 the square is expected to arrive within
            // the 4 frames waited below.
            sq.off.position = new Vector3(2, 0, 0);
            sq.speed = 0.5f;
            reset = Box("default", null, 0, 3).AddComponent<DefaultSound>();
            // The reset button lists the square, so it can put that row back to its default.
            reset.sounds = new[] { sq.transform };
            var v = Add<Volume>("sfx", null, typeof(AudioSource));
            v.volume = 0.8f;
            // The volume is expected to follow the setting as it changes: 0 after the square turns
            // sound off, and back to 0.8 after reset.
            v.checkOnUpdate = true;
            sfx = v.audio;
        });
        Host.Step();
        // The key is written on the tap itself, before any frame runs; the slide and the volume
        // change need the frames that follow.
        Tap(sq);
        Assert.Equal("off", PlayerPrefs.GetString("SFXVolume"));
        Host.Frames(4);
        Assert.Equal(sq.off.position, sq.transform.position);
        Assert.Equal(0, sfx.volume);

        // DefaultSound is expected to restore "on", slide the square back and restore the 0.8
        // volume, all within 4 frames.
        Tap(reset);
        Host.Frames(4);
        Assert.Equal("on", PlayerPrefs.GetString("SFXVolume"));
        Assert.Equal(sq.on.position, sq.transform.position);
        Assert.Equal(0.8f, sfx.volume);
    }

    [Fact]
    public void J11_VolumeFadesByDistanceMutesOnPauseKeepsToItsStage()
    {
        AudioSource near = null; Volume day = null, wind = null;
        // Stored before Load, so every Volume in the scene starts with sound off.
        PlayerPrefs.SetString("SFXVolume", "off");
        Load("Night1", () =>
        {
            // The pause popup hangs under the camera named for this level; Escape opens and closes
            // it below.
            Pop("pause", Scenes.Add("pause", Scenes.Camera("Night1_Camera").transform).transform);
            var v = Add<Volume>("engine", null, typeof(AudioSource));
            // The engine sound tracks a target 2 units away; 0.6 volume and 1.6 pitch are the
            // values expected at that distance with pitch on.
            v.target = Scenes.Add("boat", null).transform;
            v.target.position = new Vector3(2, 0, 0);
            v.pitch = true;
            (near = v.audio).clip = new AudioClip();
            day = Add<Volume>("gull", null, typeof(AudioSource));
            day.justForDay = true;
            wind = Add<Volume>("wind", null, typeof(AudioSource));
        });
        Host.Step();
        // Unity's bool conversion is false for a destroyed object, so this passes only if the
        // day-only gull was removed in a night level.
        Assert.False(day);
        // The distance-driven engine is expected to play at 0.6 despite the off setting; only the
        // untargeted wind source is held at 0.
        Assert.Equal(0.6f, near.volume, 4);
        Assert.Equal(1.6f, near.pitch, 4);
        Assert.True(near.isPlaying);

        // Opening pause is expected to mute the engine within 3 frames; the second Escape closes
        // it and restores the distance volume.
        Escape();
        Host.Frames(3);
        Assert.Equal(0, near.volume);
        Escape();
        Host.Step();
        Assert.Equal(0.6f, near.volume, 4);
        Assert.Equal(0, wind.audio.volume); // the "off" setting holds after resume
    }

    [Fact]
    public void J12_ReplayClearsTheCheckpointOtherResetsClearAll()
    {
        // A checkpoint, a next level and a score are seeded, so the two buttons can be told apart
        // by what they clear.
        PlayerPrefs.SetString("Day1_PlayerPosition", "3#4");
        PlayerPrefs.SetString("LevelToPlay", "Day2");
        EncryptedPlayerPrefs.SetInt("Night1_score", 500);
        PopUp pop = null; ResetGame replay = null, all = null;
        Load("Day1", () =>
        {
            var cam = Scenes.Camera("Day1_Camera");
            var ship = Add<Player_Ship>("ship");
            ship.model = Scenes.Add("model", ship.transform).transform;
            pop = Pop("pause", cam.transform);
            // Both buttons are plain ResetGame components, so their different effects come only
            // from their names.
            replay = Box("replay_Button", pop.transform, -2, 0).AddComponent<ResetGame>();
            all = Box("reset_Button", pop.transform, 2, 0).AddComponent<ResetGame>();
        });
        // The popup is opened by hand before each tap, because each reset is expected to close it.
        pop.gameObject.SetActive(true);
        Host.Step();
        Tap(replay);
        // Replay only rewinds the checkpoint to "0#0" and leaves LevelToPlay at Day2.
        Assert.Equal("0#0", PlayerPrefs.GetString("Day1_PlayerPosition"));
        Assert.Equal("Day2", PlayerPrefs.GetString("LevelToPlay"));
        Assert.False(pop.gameObject.activeSelf);

        pop.gameObject.SetActive(true);
        Tap(all);
        // The full reset sends play back to Night1 and is expected to leave the score at 0, not at
        // the -1 default.
        Assert.Equal("Night1", PlayerPrefs.GetString("LevelToPlay"));
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Night1_score", -1));
        Assert.False(pop.gameObject.activeSelf);
    }

    [Fact]
    public void J13_ExitClosesThenShowsTheFarewellAndQuits()
    {
        PopUp exit = null; ExitGame yes = null; Animation bye = null;
        Load("MainMenu", () =>
        {
            var cam = Scenes.MainMenu();
            // The Out clip carries a DisableGameObject event, and the test waits below for the
            // popup to end inactive after it plays.
            exit = Add<PopUp>("exit", cam.transform, typeof(Animation));
            exit.popUp = Scenes.Clip("In", 0.2f);
            exit.popDown = Scenes.Clip("Out", 0.2f, "DisableGameObject");
            exit.transform.position = new Vector3(0, 0, -9.5f);
            yes = Box("yes", exit.transform, 0, 0).AddComponent<ExitGame>();
            bye = Box("rahbari", exit.transform, 0, -3, typeof(Animation)).GetComponent<Animation>();
            bye.clip = Scenes.Clip("Bye", 1);
            // Its collider starts disabled, so the test can see ExitGame enable it.
            bye.collider2D.enabled = false;
            // ExitGame gets the farewell object, which it is expected to unparent, enable and
            // play.
            yes.rahbari = bye.transform;
            exit.gameObject.SetActive(false);
        });
        Host.Step();
        // Escape on the main menu is expected to open the exit popup; 30 frames are waited so its
        // 0.2 s In clip can play before the tap.
        Escape();
        Host.Frames(30);
        Tap(yes);
        // RunUntil reports false if the popup is still active once its limit of 100 is reached.
        Assert.True(Host.RunUntil(() => !exit.gameObject.activeSelf, 100));
        Assert.True(bye.IsPlaying("Bye") && bye.collider2D.enabled && !bye.transform.parent);
        // The main camera's Blur child is expected to have an enabled collider as well.
        Assert.True(Camera.main.transform.Find("Blur").collider2D.enabled);
        // Together these bound the quit request: none 14.5 s after the popup closed, and one after
        // a further 1 s.
        Host.Run(14.5f);
        Assert.False(Host.QuitRequested);
        Host.Run(1);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void J14_TagsOpenTheirBiographyBackOrCloseShutsIt()
    {
        Transform tags = null, win = null, closeBtn = null, empty = null; Image img = null; Close_Biography close = null;
        // A local function, so the same scene can be loaded twice, first without and then with the
        // Sarband2 key.
        void Build()
        {
            Scenes.MainMenu();
            var root = new GameObject("shohada").transform;
            closeBtn = Scenes.Add("close", root).transform;
            win = Scenes.Add("bio", root).transform;
            img = Add<Image>("image", win);
            close = Box("closeBio", win, 4, -3).AddComponent<Close_Biography>();
            // The biography window starts hidden; tapping a tag opens it.
            win.gameObject.SetActive(false);
            var none = Add<Open_PopUp>("none");
            // The "none" object and its child both start inactive, yet the first assertion expects
            // the child active in the hierarchy when nothing is unlocked.
            none.popUp = empty = Scenes.Add("empty", none.transform).transform;
            empty.gameObject.SetActive(false);
            none.gameObject.SetActive(false);
            tags = Scenes.Add("tags", root).transform;
            // Tags named 1, 2 and 3 at x = i * 2 - 4, that is -2, 0 and 2, each with its renderer
            // and collider off until unlocked.
            for (int i = 1; i < 4; i++)
            {
                var t = Box(i.ToString(), tags, i * 2 - 4, 0, typeof(SpriteRenderer));
                t.GetComponent<SpriteRenderer>().enabled = t.GetComponent<BoxCollider2D>().enabled = false;
            }
            // The script sits on the tags' parent and loads the sprite at resourcePath plus the
            // tag's name, as the "Shohada/2" assertion shows.
            var b = tags.gameObject.AddComponent<MainMenu_Shohada_Biography>();
            (b.resourcePath, b.image, b.biography_window, b.noShohada) = ("Shohada/", img.transform, win, none.transform);
            b.blank_Names = Scenes.Add("blank", root).transform;
            (close.closeButton_shohada, close.shohada_window, close.shohada_icon) = (closeBtn, root, tags);
        }
        Load("MainMenu", Build);
        Host.Step();
        // With no unlock key saved, the empty message is shown.
        Assert.True(empty.gameObject.activeInHierarchy);

        // Saving this key is expected to unlock tag 2 only: its renderer turns on and tag 1 stays
        // hidden.
        PlayerPrefs.SetString("Sarband2", "true");
        Load("MainMenu", Build);
        Host.Step();
        var two = tags.Find("2");
        Assert.False(empty.gameObject.activeInHierarchy);
        Assert.True(two.renderer.enabled);
        Assert.False(tags.Find("1").renderer.enabled);

        // While the window is open the tapped tag and the close button are hidden; Escape and the
        // Close_Biography button must each bring them back.
        Tap(two);
        Assert.Equal("Shohada/2", img.sprite.name);
        Assert.True(win.gameObject.activeSelf);
        Assert.False(two.renderer.enabled || closeBtn.gameObject.activeSelf);
        Escape();
        Assert.False(win.gameObject.activeSelf);
        Assert.True(two.renderer.enabled && closeBtn.gameObject.activeSelf);

        Tap(two);
        Tap(close);
        Assert.False(win.gameObject.activeSelf);
        Assert.True(two.renderer.enabled && closeBtn.gameObject.activeSelf);
    }

    [Fact]
    public void J15_MenuWindowsSwapCloseAndAlertsHide()
    {
        MainMenu_OpenWindow a = null, b = null; GhavasDanestani_OnClick ghavas = null; Transform fwd = null, back = null;
        MainMenu_forwardButton_CloseDiverMenu diverFwd = null; Home_Alerts alert = null;
        Load("MainMenu", () =>
        {
            Scenes.MainMenu();
            // Each window button knows the other, so opening one closes the other's window and
            // dims it.
            a = Box("about", null, -4, 3, typeof(SpriteRenderer)).AddComponent<MainMenu_OpenWindow>();
            b = Box("help", null, -2, 3, typeof(SpriteRenderer)).AddComponent<MainMenu_OpenWindow>();
            (a.otherButton, b.otherButton) = (b.transform, a.transform);
            (a.target, b.target) = (Scenes.Add("aboutWin", null).transform, Scenes.Add("helpWin", null).transform);
            ghavas = Add<GhavasDanestani_OnClick>("ghavas");
            // Its back and forward children sit at local (0, -3) and (2, -3), that is world (3,
            // -3) and (5, -3).
            ghavas.transform.position = new Vector3(3, 0, 0);
            back = Box("back", ghavas.transform, 0, -3).transform;
            ghavas.forward_Button = fwd = Box("forward", ghavas.transform, 2, -3).transform;
            var diver = Pop("diver", null);
            diverFwd = Box("forward", diver.transform, 2, 2).AddComponent<MainMenu_forwardButton_CloseDiverMenu>();
            diverFwd.diverMenu = diver.transform;
            alert = Box("alert", null, -4, -3, typeof(Animation)).AddComponent<Home_Alerts>();
            (alert.visible, alert.InVisible) = (Scenes.Clip("Show", 3), Scenes.Clip("Hide", 0.3f));
        });
        Host.Step();
        Tap(a);
        Assert.True(a.target.gameObject.activeSelf);
        Assert.False(b.target.gameObject.activeSelf);
        Assert.Equal(0.5f, b.GetComponent<SpriteRenderer>().color.a); // the other button dimmed
        Tap(b);
        Assert.False(a.target.gameObject.activeSelf);
        Assert.True(b.target.gameObject.activeSelf);
        // Escape closes the window that was opened last.
        Escape();
        Assert.False(b.target.gameObject.activeSelf);

        Tap(back);
        Assert.True(ghavas.gameObject.activeSelf);
        Tap(fwd);
        // The forward button is expected to hide the panel and reset its local position from (3,
        // 0, 0) to zero.
        Assert.False(ghavas.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, ghavas.transform.localPosition);

        // Opened by hand, because Pop leaves it inactive.
        diverFwd.diverMenu.gameObject.SetActive(true);
        Tap(diverFwd);
        Assert.False(diverFwd.diverMenu.gameObject.activeSelf);

        // The BackButton's target list holds the open items; Stack joins their names so their
        // order can be compared.
        var stack = Find<BackButton>().target;
        string Stack() => string.Join(",", stack.Select(t => t.name));
        // Sending PlayAnimation shows the alert and adds it after "about"; tapping it plays Hide
        // and removes it.
        alert.SendMessage("PlayAnimation");
        Assert.True(alert.animation.IsPlaying("Show"));
        Assert.Equal("about,alert", Stack());
        Tap(alert);
        Assert.True(alert.animation.IsPlaying("Hide"));
        Assert.Equal("about", Stack());
    }

    [Fact]
    public void J15_DescriptionAndDocumentTabs()
    {
        Transform item = null, panel = null, docs = null; Image shown = null, page = null;
        Load("MainMenu", () =>
        {
            Scenes.MainMenu().AddComponent<MouseButtons>();
            var list = Add<Description_DisableDescriptions>("items", null, typeof(Animation));
            item = Box("item", list.transform, -4, 2).transform;
            // The "description" tag marks the item as one whose tap opens the panel.
            item.tag = "description";
            // The item's text sprite is expected to be copied into the panel's shown image.
            Add<Image>("text", item).sprite = Resources.Load<Sprite>("desc1");
            Scenes.Add("obj", item);
            list.description = panel = Scenes.Add("panel", null).transform;
            list.text_description = (shown = Add<Image>("shown", panel)).transform;
            // The panel starts hidden; a tap opens it at y 0.7 and scales the item's obj child to
            // 1.2, and Escape undoes both.
            panel.gameObject.SetActive(false);
            docs = Add<Document_Buttons>("docs").transform;
            for (int i = 0; i < 3; i++)
                Add<SpriteRenderer>("icon", Box("tab" + i, docs, i * 2, -3).transform).sprite = Resources.Load<Sprite>("tab" + i);
            page = Add<Image>("page", null, typeof(Document_Text));
            page.transform.localPosition = new Vector3(1, 5, 0);
            // Document_Text and Document_Buttons are wired to each other in both directions.
            page.GetComponent<Document_Text>().buttons = docs;
            docs.GetComponent<Document_Buttons>().text = page.transform;
        });
        Host.Step();
        Tap(item);
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(0.7f, panel.position.y, 4);
        Assert.Equal("desc1", shown.sprite.name);
        Assert.Equal(Vector3.one * 1.2f, item.Find("obj").localScale);
        Escape();
        Assert.Equal(Vector3.one, item.Find("obj").localScale);
        Assert.False(panel.gameObject.activeSelf);

        // Before any tap, the last tab is expected to carry the 0.95 marked scale.
        Assert.Equal(Vector3.one * 0.95f, docs.GetChild(2).localScale);
        Tap(docs.GetChild(0));
        // An extra frame is needed after the tap before the page shows the tab's sprite and moves
        // from (1, 5, 0) to the origin; the marked scale then moves from tab 2 to tab 0.
        Host.Step();
        Assert.Equal("tab0", page.sprite.name);
        Assert.Equal(Vector3.zero, page.transform.localPosition);
        Assert.Equal(Vector3.one * 0.95f, docs.GetChild(0).localScale);
        Assert.Equal(Vector3.one, docs.GetChild(2).localScale);
    }

    [Fact]
    public void J16_UpgradeRevealsTiersAnimatesForALowPlayer()
    {
        Transform gun = null; Upgrade_Animation ship = null;
        // Each tier under gun has a gray child, and the assertions check its Animation.
        Animation Gray(string tier) => gun.Find(tier + "/gray").GetComponent<Animation>();
        // Rebuilds Upgrade_Day with the player at a given height; keys saved between calls select
        // which tiers are revealed.
        void Build(float playerY) => Load("Upgrade_Day", () =>
        {
            Scenes.Camera("Upgrade_Camera");
            new GameObject("player") { tag = "Player" }.transform.position = new Vector3(0, playerY, 0);
            var up = new GameObject("weapons");
            Scenes.Add("plain", up.transform);
            gun = Scenes.Add("gun", up.transform).transform;
            foreach (var t in new[] { "2", "3" })
                Add<Animation>("gray", Scenes.Add(t, gun).transform).clip = Scenes.Clip("Gray", 1);
            up.AddComponent<Upgrade>();
            ship = Add<Upgrade_Animation>("ship", null, typeof(Animation), typeof(AudioSource));
            var fly = Scenes.Clip("Fly", 1);
            // Fly fires PlayAudio at 0.1 s, so after a 0.5 s run the ship's audio is expected to
            // be playing.
            fly.AddEvent(new AnimationEvent { functionName = "PlayAudio", time = 0.1f });
            ship.animation.clip = fly;
            (ship.audio.playOnAwake, ship.audio.clip) = (false, new AudioClip());
        });
        // With no saved keys and the player at 0, no gray plays and the ship flies.
        Build(0);
        Host.Run(0.5f);
        Assert.False(Gray("2").isPlaying || Gray("3").isPlaying);
        Assert.True(ship.animation.IsPlaying("Fly") && ship.audio.isPlaying);

        // After Night3 with the player at 6, tier 3's gray is expected to animate, tier 2's to be
        // hidden, and the ship to be destroyed.
        PlayerPrefs.SetString("LevelToPlay", "Night3");
        Build(6);
        Host.Run(0.5f);
        Assert.True(Gray("3").isPlaying);
        Assert.False(Gray("2").gameObject.activeSelf);
        Assert.False(ship);

        // After game over, both grays are hidden.
        PlayerPrefs.SetString("GameOver", "true");
        Build(0);
        Host.Step();
        Assert.False(Gray("2").gameObject.activeSelf || Gray("3").gameObject.activeSelf);
    }

    [Fact]
    public void J17_TotalScoreSumsShowsDigitsFreezesAtDay4()
    {
        SpriteRenderer[] digits = null;
        // Each Build loads a fresh menu whose TotalScore reads the saved scores and LevelToPlay.
        void Build() => Load("MainMenu", () =>
        {
            Scenes.MainMenu();
            var font = Add<PrintNumbers>("font");
            font.numbers = Enumerable.Range(0, 10).Select(i => Resources.Load<Sprite>("n" + i)).ToArray();
            // Four digit renderers under the font, filled least significant first.
            digits = Enumerable.Range(0, 4).Select(i => Add<SpriteRenderer>(i.ToString(), font.transform)).ToArray();
            Add<TotalScore>("total").font = font.transform;
        });
        // 100 + 250 + 7 = 357, shown as n7, n5, n3 and then a leading n0 in the fourth slot.
        EncryptedPlayerPrefs.SetInt("Day1_score", 100);
        EncryptedPlayerPrefs.SetInt("Night1_score", 250);
        EncryptedPlayerPrefs.SetInt("Night3_score", 7);
        // Reaching Day4 is expected to mark the game over and store the total.
        PlayerPrefs.SetString("LevelToPlay", "Day4");
        Build();
        Assert.Equal(new[] { "n7", "n5", "n3", "n0" }, digits.Select(d => d.sprite.name));
        Assert.Equal(357, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal("true", PlayerPrefs.GetString("GameOver"));

        // Once the game is over, a new score is expected not to change the shown total, so 357
        // stays.
        EncryptedPlayerPrefs.SetInt("Day3_score", 1000);
        Build();
        Assert.Equal(new[] { "n7", "n5", "n3", "n0" }, digits.Select(d => d.sprite.name));
    }
}
