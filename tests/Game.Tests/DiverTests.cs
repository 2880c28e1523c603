/*
 * Runs end-to-end xUnit tests of the diver in the Night1 scene on a simulated Unity host. Night
 * loads the scene through Build, which creates the camera with its alert, result and chat
 * children, the tool bar, the mission banner and the diver with its movement, UI, weapon, trigger
 * and enemy-check scripts wired to joysticks, bars and icon rows. A test may pass an extra build
 * step, which runs after Build inside the same load. The tests then drive input with Push, Press
 * and Use, advance time with Step, Frames, Run and Until, and assert on transforms, sprites, fill
 * amounts, texts and PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static UnityEngine.Host;

/// <summary>
/// Each test builds its own scene through Load, so no scene object outlives a test except what the
/// static fields still point to.
/// </summary>
public class DiverTests : TestBase
{
    /// <summary>
    /// Build sets these on every scene load and every helper shares them. Touch reads the diver's
    /// position and Child searches under cam, so both work only after Night has run.
    /// </summary>
    static GameObject cam, diver, banner;

    /// <summary>
    /// Adds a named child under p, or a root object when p is null or destroyed (a Unity object
    /// tests false then), with the given component types.
    /// </summary>
    static GameObject A(string n, GameObject p, params Type[] t) => Scenes.Add(n, p ? p.transform : null, t);
    static GameObject At(GameObject g, float x, float y) { g.transform.position = new Vector3(x, y); return g; }
    /// <summary>
    /// Takes either a GameObject or a Component and reads T from the owning object, so callers can
    /// pass whichever they hold. Any other Object type fails the cast.
    /// </summary>
    static T C<T>(Object o) => o is GameObject g ? g.GetComponent<T>() : ((Component)o).GetComponent<T>();
    /// <summary>
    /// The name of the sprite shown now. Tests compare sprites only by name, and a renderer with no
    /// sprite throws here.
    /// </summary>
    static string Spr(Object o) => C<SpriteRenderer>(o).sprite.name;
    static Transform T(string n, GameObject p, params Type[] t) => A(n, p, t).transform;
    /// <summary>
    /// Presses or releases on the joystick's object. x is the horizontal offset of the press, and
    /// the tests use 65 for a push to the right. A release always reports the zero point.
    /// </summary>
    static void Push(EasyJoystick j, bool down, float x = 0)
    {
        if (down) Pointer.Down(j.gameObject, new Vector2(x, 0));
        else Pointer.Up(j.gameObject, Vector2.zero);
    }
    /// <summary>
    /// Fails the test when f is still false after max host steps, so a broken behaviour shows up as
    /// an assertion and not as a hang.
    /// </summary>
    static void Until(Func<bool> f, int max = 10000) => Assert.True(RunUntil(f, max));
    /// <summary>
    /// The heading as the z Euler angle in degrees, in Unity's 0 to 360 range. The tests expect 270
    /// after a push to the right and 180 after a ship hit.
    /// </summary>
    static float Z(GameObject g) => g.transform.eulerAngles.z;
    static Transform Child(string path) => cam.transform.Find(path);
    static bool On(Component c) => c.gameObject.activeSelf;
    /// <summary>
    /// True when the camera child at path is itself active, whatever its parents' state. A path
    /// that does not exist throws.
    /// </summary>
    static bool Shown(string path) => On(Child(path));
    /// <summary>
    /// Adds a square box of side size, a trigger by default. Tool targets pass false and get a
    /// solid box.
    /// </summary>
    static BoxCollider2D Box(GameObject g, float size, bool trigger = true)
    {
        var b = g.AddComponent<BoxCollider2D>();
        (b.size, b.isTrigger) = (Vector2.one * size, trigger);
        return b;
    }
    /// <summary>
    /// Matches names exactly and with case. The tests use it to count spawned projectiles and
    /// expect the names bullet and bomb.
    /// </summary>
    static GameObject[] Named(string n) => ((GameObject[])Object.FindObjectsOfType(typeof(GameObject))).Where(g => g.name == n).ToArray();
    /// <summary>
    /// A root object tagged enemy at (x, y) with a sprite, a box and a health bar.
    /// </summary>
    static GameObject Enemy(float x, float y) =>
        At(new GameObject("boat", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(HealthBar)) { tag = "enemy" }, x, y);
    // An object with a trigger box over the diver.
    static GameObject Touch(string n, params Type[] t)
    {
        var g = new GameObject(n, t);
        // Sitting on the diver, the new box overlaps the diver's trigger box when the next Step
        // runs.
        g.transform.position = diver.transform.position;
        return Box(g, 1).gameObject;
    }
    // A tool target (ObjectToHide, ObjectToSet, ObjectToSet_1) for the tool "bomb".
    static T Spot<T>(string n, GameObject p, float x, float y) where T : Component
    {
        // Each target gets a sprite, audio and the target component, placed at (x, y) with a solid
        // 1x1 box that the held tool is dragged onto.
        var g = At(A(n, p, typeof(SpriteRenderer), typeof(AudioSource), typeof(T)), x, y);
        Box(g, 1, false);
        // dynamic binds itemName and dec by name at run time, so one helper serves ObjectToHide,
        // ObjectToSet and ObjectToSet_1. A renamed field fails only when a test runs.
        dynamic t = C<T>(g);
        (t.itemName, t.dec) = ("bomb", .25f);
        return t;
    }
    /// <summary>
    /// Adds a child named day, with a sprite and a box, under the target. J44 assigns it as
    /// day_object and checks which of these children survive the Day1 load.
    /// </summary>
    static Transform Day(Component s) => T("day", s.gameObject, typeof(SpriteRenderer), typeof(BoxCollider2D));
    static GameObject Tool()
    {
        // The draggable bomb tool sits under a tools holder at (-4, -3). J43 expects the tool to
        // return to that point on release because returnObject is set.
        var tool = A("bomb", At(new GameObject("tools", typeof(SpriteRenderer)), -4, -3), typeof(SpriteRenderer), typeof(Game_SelectedTool), typeof(Dragable));
        var g = C<Game_SelectedTool>(tool);
        g.hale = T("hale", tool, typeof(SpriteRenderer));
        (g.level1_sprite, g.level1_sprite_green) = (S("l1"), S("l1g"));
        C<Dragable>(tool).returnObject = true;
        Box(tool, 1);
        return tool;
    }
    static void Press(GameObject tool, Component target)
    {
        // The step between the press and the move lets the tool be picked up before the pointer
        // leaves it. The button stays down, so the tool is still held over the target afterwards.
        MouseDown(ScreenPoint(tool.transform.position));
        Step();
        MoveMouse(ScreenPoint(target.transform.position));
    }
    // Drags the tool onto the target and holds it there until the target is done.
    static bool Use(GameObject tool, Component target)
    {
        Press(tool, target);
        // A target counts as done when it disables its own collider. The wait is capped at 50
        // steps, and the mouse is released either way, so a failed use does not leave the tool
        // held for the next one.
        var done = RunUntil(() => !target.collider2D.enabled, 50);
        MouseUp(Input.mousePosition);
        // Lets the release be handled before a following Use presses again.
        Step();
        return done;
    }
    /// <summary>
    /// A bare Sprite carrying only a name is enough, because sprites are compared by name.
    /// </summary>
    static Sprite S(string n) => new Sprite { name = n };

    static EasyJoystick Joy(string n, GameObject canvas)
    {
        // Each joystick gets a stick child and its own AlphaControll. Push presses directly on the
        // joystick's object.
        var j = C<EasyJoystick>(A(n, canvas, typeof(RectTransform), typeof(CanvasGroup), typeof(EasyJoystick)));
        j.stick = (RectTransform)T("stick", j.gameObject, typeof(RectTransform));
        j.colorAlpha = new AlphaControll();
        return j;
    }

    static Transform Tools(string n)
    {
        // A tool panel on the camera with visible and invisible clips of 0.2 s each. J38 reads
        // which clip is set to tell whether swimming hid the panel.
        var g = C<Game_Diver_UI_Invisible>(A(n, cam, typeof(Animation), typeof(Game_Diver_UI_Invisible)));
        (g.visible, g.invisible) = (Scenes.Clip("visible", .2f), Scenes.Clip("invisible", .2f));
        return g.transform;
    }

    // Children "1".."n", each with a child holding the component.
    static Transform Icons(string n, GameObject p, int count, Type t)
    {
        var g = A(n, p);
        // Numbering starts at 1, so the icons are found as "1/i" through "count/i". J40 reads the
        // magazine and bomb icons by these paths.
        for (int i = 1; i <= count; i++) A("i", A("" + i, g), t);
        return g.transform;
    }

    // PrintNumbers with children "0".."n-1" and digit sprites named "0".."9".
    static GameObject Digits(GameObject g, int n)
    {
        // Digit slots are named from 0. The digits array is indexed by value, so numbers[k] is the
        // sprite named k.
        for (int i = 0; i < n; i++) A("" + i, g, typeof(SpriteRenderer));
        g.AddComponent<PrintNumbers>().numbers = Enumerable.Range(0, 10).Select(i => S("" + i)).ToArray();
        return g;
    }

    // Night1: the camera and its children, the joysticks, the tool bar, the diver with its scripts.
    static GameObject Night(Action build = null)
    {
        // Build runs before the test's extra step, so that step can read and change diver and the
        // other objects Build made. Night returns the diver of this load.
        Load("Night1", () => { Build(); build?.Invoke(); });
        return diver;
    }
    static void Build()
    {
        cam = Scenes.Camera("Night1_Camera");
        cam.AddComponent<Drag>();
        cam.AddComponent<Camera_FollowTarget>();
        // The alert sprite starts hidden. J42 treats this renderer being enabled as the alert
        // being on.
        A("onAlert", cam, typeof(SpriteRenderer), typeof(Animation), typeof(AudioSource), typeof(Alerting)).renderer.enabled = false;
        // Names longer than four letters start active. Buttons and Guide are therefore on, and the
        // lose and win panels start hidden, which J39, J41 and J43 rely on when they wait for
        // those panels to show.
        foreach (var n in new[] { "Buttons", "Guide", "lose", "win" }) A(n, cam).SetActive(n.Length > 4);
        A("0", A("chatBox", cam));
        A("player_OnStrike_Alert", cam, typeof(Animation)).animation.clip = Scenes.Clip("strike", .3f);
        // The tool bar is found through its Tools_Bar tag. J43 watches its Image fillAmount as the
        // progress of a tool action.
        new GameObject("toolBar", typeof(Image), typeof(ObjectToHide_ToolBar)) { tag = "Tools_Bar" };
        (banner = A("0", new GameObject("missions") { tag = "MissionComplete" })).SetActive(false);

        diver = new GameObject("diver", typeof(SpriteRenderer), typeof(Animation), typeof(AudioSource), typeof(Player_Diver),
            typeof(Player_Diver_Moving), typeof(Player_Diver_UI), typeof(Player_Diver_Weapons), typeof(Player_Diver_Trigger),
            typeof(Player_Diver_CheckEnemies)) { tag = "Player" };
        // z 15 is the surface depth. J38 and J41 expect z 20 under water and 15 after surfacing.
        diver.transform.position = new Vector3(0, 0, 15);
        Box(diver, 1);
        var swim = new AnimationClip { name = "swim", looping = true };
        // A looping clip that holds speed_animation at 1 on the moving script. J38 checks that it
        // plays while the move stick is held and stops after release.
        swim.SetCurve("", typeof(Player_Diver_Moving), "speed_animation", new AnimationCurve(new Keyframe(0, 1)));
        diver.animation.clip = swim;
        var ui = A("UI", diver);
        var canvas = new GameObject("canvas", typeof(RectTransform), typeof(Canvas));

        // The move and dive joysticks and the two tool panels are handed to the movement script.
        var m = C<Player_Diver_Moving>(diver);
        m.moveJoy = Joy("move", canvas);
        m.underWaterJoy = Joy("under", canvas);
        m.rightTools = Tools("right");
        m.leftTools = Tools("left");

        var u = C<Player_Diver_UI>(diver);
        u.oxygen_bar = T("oxygen", ui, typeof(Image));
        u.health_bar = T("health", ui, typeof(Image));
        // A four-digit score readout built by Digits.
        u.score_text = Digits(A("score", ui), 4).transform;

        var w = C<Player_Diver_Weapons>(diver);
        w.shootJoy = Joy("shoot", canvas);
        w.bombJoy = Joy("bombJoy", canvas);
        w.luncher = T("luncher", diver);
        w.middleShootPosition = At(A("mid", diver), 0, 1).transform;
        w.bulletCounter_text = T("count", ui, typeof(Text));
        // Three magazine icons and five bomb icons. J40 expects them to empty from the highest
        // number down and to be refilled by an uzi_box.
        w.bulletSymbol_ui = Icons("mags", ui, 3, typeof(Image));
        w.bombCount = Icons("bombs", ui, 5, typeof(SpriteRenderer));
        w.bomb_font = T("bombText", ui, typeof(Text));
        w.bomb_loading = T("loading", ui, typeof(Image));
        // The bomb reload image starts empty.
        C<Image>(w.bomb_loading).fillAmount = 0;
        (w.bullet, w.bomb) = (Host.Prefab(new GameObject("Bullet")), Host.Prefab(new GameObject("Bomb")));
        // J40 expects the switch, once the alert is on, to show the shoot and bomb joysticks, hide
        // the dive one and move labels under the shoot joystick.
        var sw = canvas.AddComponent<Game_Diver_JoyStick_Switch>();
        (sw.underWater, sw.shoot, sw.bomb, sw.ui) = (m.underWaterJoy.transform, w.shootJoy.transform, w.bombJoy.transform, A("labels", canvas).transform);

        var c = C<Player_Diver_CheckEnemies>(diver);
        // Enemies are checked against a minDistance of 20, starting from an empty list. The scan
        // child is an inactive 20x20 trigger whose clip calls FinishGettingTargets at its end.
        c.minDistance = 20;
        c.enemies = new List<Transform>();
        c.aim = T("aim", diver);
        A("mark", c.aim.gameObject, typeof(SpriteRenderer));
        var scan = A("scan", diver, typeof(Animation), typeof(Player_GetTargets));
        scan.animation.clip = Scenes.Clip("scan", .2f, "FinishGettingTargets");
        Box(scan, 20);
        scan.SetActive(false);
        c.radiousToGetTarget = scan.transform;
    }

    [Fact]
    public void J38_JoystickTurnsAndSwimsHidesToolsDivesAndSurfaces()
    {
        var d = Night();
        var m = C<Player_Diver_Moving>(d);
        var tools = m.rightTools.animation;
        // Two frames let every script run Start before any input arrives.
        Frames(2);
        // Holding the stick right for 0.5 s turns the diver to 270 degrees, moves it about 5 units
        // and swaps the tool panel to its invisible clip.
        Push(m.moveJoy, true, 65);
        Run(.5f);
        Assert.Equal(270, Z(d), 1);
        Assert.Equal(5, d.transform.position.x, 1);
        Assert.True(d.animation.IsPlaying("swim"));
        Assert.Equal("invisible", tools.clip.name);

        // After release the diver may drift for up to 0.3 s. The position must then hold still for
        // the next 0.2 s, and the panel shows again.
        Push(m.moveJoy, false);
        Run(.3f);
        var x = d.transform.position.x;
        Run(.2f);
        Assert.Equal(x, d.transform.position.x);
        Assert.False(d.animation.isPlaying);
        Assert.Equal("visible", tools.clip.name);

        // One step under water moves z from 15 to 20, scales the diver to 0.9 and halves its
        // alpha. Releasing returns z to 15.
        Push(m.underWaterJoy, true);
        Step();
        Assert.Equal(new Vector3(x, 0, 20), d.transform.position);
        Assert.Equal(.9f, d.transform.localScale.x, 3);
        Assert.Equal(.5f, C<SpriteRenderer>(d).color.a);
        Push(m.underWaterJoy, false);
        Step();
        Assert.Equal(15, d.transform.position.z);
        // Once the alert is on, the dive stick no longer changes depth.
        Child("onAlert").SendMessage("EnableAlert", 0f, SendMessageOptions.RequireReceiver);
        Push(m.underWaterJoy, true);
        Frames(2);
        Assert.Equal(15, d.transform.position.z);
    }

    [Fact]
    public void J39_OxygenDrainsRefillsAndRunsOutIntoALoss_ScoreShows()
    {
        var d = Night(() =>
        {
            // With dec_oxygen .02, ten frames under water take the bar from 1 to .8. Ten frames
            // above refill it only to .9, which is .01 a frame.
            C<Player_Diver_UI>(diver).dec_oxygen = .02f;
            // A wreck with Scoring and a three-digit readout under score/font, which also carries
            // an Animation.
            Digits(A("font", A("score", new GameObject("wreck", typeof(Scoring))), typeof(Animation)), 3);
        });
        var u = C<Player_Diver_UI>(d);
        var oxygen = C<Image>(u.oxygen_bar);
        var under = C<Player_Diver_Moving>(d).underWaterJoy;
        Frames(2);
        // Pressing t adds to the score, and the diver's readout then shows 1 in slot 2.
        Host.Press("t");
        Step();
        Assert.Equal("1", Spr(u.score_text.Find("2")));

        Push(under, true);
        Frames(10);
        Assert.Equal(.8f, oxygen.fillAmount, 3);
        Push(under, false);
        Frames(10);
        Assert.Equal(.9f, oxygen.fillAmount, 3);
        // Staying down empties the bar within a second, yet the lose panel appears only during the
        // second after that.
        Push(under, true);
        Run(1);
        Assert.Equal(0, oxygen.fillAmount);
        Assert.False(Shown("lose"));
        Run(1);
        Assert.True(Shown("lose"));
    }

    [Fact]
    public void J40_OnAlertAimsShootsSwapsMagazinesBombsAndRefillsFromUziBox()
    {
        // The enemy at (3, 3) lies 45 degrees up-right of the diver at the origin. The test
        // expects both the diver and each bullet to read 315.
        var d = Night(() => Enemy(3, 3));
        var w = C<Player_Diver_Weapons>(d);
        var sw = Find<Game_Diver_JoyStick_Switch>();
        Text count = C<Text>(w.bulletCounter_text), bombs = C<Text>(w.bomb_font);
        Func<int, bool> mag = i => C<Image>(w.bulletSymbol_ui.Find(i + "/i")).enabled;
        Frames(2);
        Assert.False(On(sw.shoot));
        // A delay of 0 turns the alert on at once. RequireReceiver makes the test fail if no
        // script on onAlert handles EnableAlert.
        Child("onAlert").SendMessage("EnableAlert", 0f, SendMessageOptions.RequireReceiver);
        Run(.5f);
        Assert.True(On(sw.shoot) && On(sw.bomb));
        Assert.False(On(sw.underWater));
        Assert.Equal(sw.shoot, sw.ui.parent);

        // The counter shows 44 after the first bullet, so a magazine holds 45. When it runs dry,
        // icon 3 goes off, the counter shows 45 again, 45 bullets exist and icon 2 is still on.
        Push(w.shootJoy, true);
        Until(() => Named("bullet").Length == 1);
        Assert.Equal(315, Z(d), 1);
        Assert.Equal(315, Z(Named("bullet")[0]), 1);
        Assert.Equal("44", count.text);
        Until(() => !mag(3));
        Assert.Equal("45", count.text);
        Assert.Equal(45, Named("bullet").Length);
        Assert.True(mag(2));

        Push(w.shootJoy, false);
        // A press takes one bomb at once, so the text shows 4 and icon 5 goes off. A single bomb
        // object exists by 0.8 s, and while the stick is held the count reaches 3 by 1.2 s.
        Push(w.bombJoy, true);
        Step();
        Assert.Equal("4", bombs.text);
        Assert.False(w.bombCount.Find("5/i").renderer.enabled);
        Run(.8f);
        Assert.Single(Named("bomb"));
        Run(.4f);
        Assert.Equal("3", bombs.text);

        Push(w.bombJoy, false);
        // An uzi_box on the diver brings back magazine 3, sets bombIndex and the bomb text to 5,
        // and is destroyed within 1.6 s.
        var box = At(new GameObject("uzi_box", typeof(Animation)), 0, 0);
        Box(box, 1);
        Step();
        Assert.True(mag(3));
        Assert.Equal(5, w.bombIndex);
        Assert.Equal("5", bombs.text);
        Run(1.6f);
        Assert.False(box);
        Push(w.shootJoy, true);
        // Firing until all three magazines are empty leaves the counter at 0 and icon 1 off. A
        // second box then refills to 45.
        Until(() => count.text == "0" && !mag(1));
        Push(w.shootJoy, false);
        Box(At(new GameObject("uzi_box", typeof(Animation)), 0, 0), 1);
        Step();
        Assert.Equal("45", count.text); // an empty magazine is refilled
    }

    [Fact]
    public void J41_BulletsHurtBottlesHealShipsKnockBackMinesKill()
    {
        // With health 100, the 20.0 bullet lowers the bar to .8, bottle_10 raises it to .9 and a
        // ship hit lowers it to .6.
        var d = Night(() => C<Player_Diver_UI>(diver).health = 100);
        var hp = C<Image>(C<Player_Diver_UI>(d).health_bar);
        var joy = C<Player_Diver_Moving>(d).moveJoy;
        Frames(2);
        // The bar still reaches .8 under this culture, so the number in the name is read the same
        // way whatever the culture's decimal sign.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE"); // comma decimals
        Touch("enemy_bullet_20.0");
        Step();
        // Set back at once so the later asserts run under the invariant culture.
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        Assert.Equal(.8f, hp.fillAmount, 3);
        Assert.True(Child("player_OnStrike_Alert").animation.isPlaying);

        // On the first step the bottle loses its collider and one of its two children. The whole
        // bottle is destroyed within 1.3 s.
        var bottle = Touch("bottle_10", typeof(Animation), typeof(AudioSource));
        bottle.audio.clip = new AudioClip();
        A("0", bottle);
        A("1", bottle);
        Step();
        Assert.Equal(.9f, hp.fillAmount, 3);
        Assert.False(bottle.collider2D);
        Assert.Equal(1, bottle.transform.childCount);
        Run(1.3f);
        Assert.False(bottle);

        // A ship hit turns the diver to 180 and sends it to z 20. Stick input has no effect for at
        // least 0.9 s; by 1.2 s the diver faces 270 at y -1 and is back at z 15.
        Touch("Ship");
        Step();
        Assert.Equal(.6f, hp.fillAmount, 3);
        Assert.Equal(180, Z(d), 1);
        Assert.Equal(20, d.transform.position.z);
        Push(joy, true, 65);
        Run(.9f);
        Assert.Equal(180, Z(d), 1);
        Run(.3f);
        Assert.Equal(270, Z(d), 1);
        Assert.Equal(-1, d.transform.position.y, 1);
        Assert.Equal(15, d.transform.position.z);

        Push(joy, false);
        // A mine touching the diver shows its broken night sprite on the next step and leads to
        // the lose panel within 60 steps.
        var mine = Touch("Min", typeof(SpriteRenderer), typeof(OnDay_OnBroken));
        C<OnDay_OnBroken>(mine).onBroken_Night = S("broken");
        Step();
        Assert.Equal("broken", Spr(mine));
        Until(() => Shown("lose"), 60);
    }

    [Fact]
    public void J42_AirAlertAndLampRaiseTheAlertItEndsWithNoEnemyLeft()
    {
        GameObject enemy = null, plane = null, lamp = null;
        var d = Night(() =>
        {
            enemy = Enemy(3, 3);
            // The plane's 4x4 box starts disabled and its only child, shadow, starts inactive. The
            // first assert expects the shadow to be active after two frames.
            plane = At(new GameObject("plane", typeof(Monavar_Havayi)), 0, 2);
            Box(plane, 4).enabled = false;
            A("shadow", plane).SetActive(false);
            // A lamp under a lamps holder at (10, 0), with a 3x3 trigger.
            lamp = A("lamp", At(new GameObject("lamps"), 10, 0), typeof(Lamp_Rotate));
            Box(lamp, 3);
        });
        var under = C<Player_Diver_Moving>(d).underWaterJoy;
        Func<bool> on = () => Child("onAlert").renderer.enabled;
        Frames(2);
        Assert.True(On(plane.transform.GetChild(0)));
        // At 3.9 s the alert is still off and the lamp has turned to 35 to 40 degrees. The alert
        // then comes on within 10 steps.
        Run(3.9f);
        Assert.False(on());
        Assert.InRange(Z(lamp), 35, 40);
        Until(on, 10);
        // While the alert stays on, the lamp stops turning and the enemy is the check script's
        // target.
        var a = Z(lamp);
        Run(2);
        Assert.True(on());
        Assert.Equal(a, Z(lamp));
        Assert.Equal(enemy.transform, C<Player_Diver_CheckEnemies>(d).target);

        // Destroying the only enemy ends the alert within 100 steps. The lamp then turns more than
        // 4 degrees in 0.5 s.
        Object.Destroy(enemy);
        Until(() => !on(), 100);
        Run(.5f);
        Assert.True(Z(lamp) > a + 4);

        // Under water the diver does not raise the alert, even with the lamp moved onto it.
        // Surfacing in the same place raises it within 10 steps.
        Push(under, true);
        lamp.transform.parent.position = d.transform.position;
        Run(.5f);
        Assert.False(on());
        Push(under, false);
        Until(on, 10);
    }

    [Fact]
    public void J43_ToolFillsTheBarOnItsTargetThenBreaksPlacesAndWins()
    {
        GameObject tool = null, dyn = null;
        ObjectToHide box = null;
        ObjectToSet_1 a = null, b = null;
        ObjectToSet flag = null;
        Text timer = null;
        Night(() =>
        {
            tool = Tool();
            // box is an in-mission target with a wreck sprite. Strips a and b sit under a
            // Manage_Strip with dynamite on a. flag ends the level, and both a and flag show a
            // mission dialogue after the alert.
            box = Spot<ObjectToHide>("box", null, 2, -1);
            (box.inMission, box.night_onBroken) = (true, S("wreck"));
            var strips = new GameObject("strips", typeof(Manage_Strip));
            a = Spot<ObjectToSet_1>("strip_a", strips, 2, 2);
            b = Spot<ObjectToSet_1>("strip_b", strips, -2, 2);
            dyn = A("dynamite", a.gameObject, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource), typeof(Dynamite));
            a.night_object = dyn.transform;
            C<Dynamite>(dyn).text_timer = T("text", dyn, typeof(Text));
            flag = Spot<ObjectToSet>("flag", null, -2, -1);
            (flag.endLevel, flag.inMission, flag.missionDialogeAfterAlert) = (true, true, true);
            (a.inMission, a.missionDialogeAfterAlert) = (true, true);
            var t = new GameObject("timer", typeof(Text), typeof(AudioSource), typeof(Dynamite_Timer)) { tag = "Dynamite_Timer" };
            timer = C<Text>(t);
            var dt = C<Dynamite_Timer>(t);
            // One child is used as both the inactive symbol and the dynamite symbol.
            dt.inActiveSymbol = dt.dynamiteSymbol = T("symbol", t, typeof(SpriteRenderer), typeof(Animation));
            var times = new GameObject("times", typeof(Dynamite_Times)) { tag = "DynamiteTimes" };
            // A single time of 60 and an aim1 child with a Text under it.
            C<Dynamite_Times>(times).times = new[] { 60 };
            A("Text", A("aim1", times, typeof(Dynamite_MetrLine_Timer)), typeof(Text));
        });
        var bar = Find<ObjectToHide_ToolBar>();
        // After 0.5 s the tools holder shows l1, and the tool's own sprite is hidden until it is
        // picked up.
        Run(.5f);
        Assert.Equal("l1", Spr(tool.transform.parent));
        Assert.False(tool.renderer.enabled);

        // Held over the box, the tool keeps its name, shows itself and its hale, and snaps to (2,
        // -1). The bar is part full after 3 frames, and the box breaks within 10 steps.
        Press(tool, box);
        Assert.Equal("bomb", tool.name);
        Assert.True(tool.renderer.enabled && C<Game_SelectedTool>(tool).hale.renderer.enabled);
        Frames(3);
        Assert.Equal(new Vector2(2, -1), (Vector2)tool.transform.position);
        Assert.InRange(C<Image>(bar).fillAmount, .2f, .8f);
        Until(() => !box.collider2D.enabled, 10);
        Assert.Equal("wreck", Spr(box));
        Assert.Equal(1, C<Image>(bar).fillAmount);
        // Breaking saves 1 under the scene name joined to the object name, and shows the mission
        // banner.
        Assert.Equal(1, PlayerPrefs.GetInt("Night1_box"));
        Assert.True(banner.activeSelf);
        // On release the tool returns to (-4, -3), and the bar is empty again within a second.
        MouseUp(Input.mousePosition);
        Step();
        Assert.Equal(new Vector2(-4, -3), (Vector2)tool.transform.position);
        Run(1);
        Assert.Equal(0, C<Image>(bar).fillAmount);

        // Placing on a destroys b, unparents the dynamite and shows it with 3 on its text, while
        // the timer text reads --:--.
        Assert.True(Use(tool, a));
        Step();
        Assert.False(b);
        Assert.True(dyn.renderer.enabled && !dyn.transform.parent);
        Assert.Equal("3", C<Text>(dyn.transform.GetChild(0)).text);
        Assert.Equal("--:--", timer.text);

        Assert.True(Use(tool, flag));
        // Two OnAlert messages to each of flag and a save both keys. The win panel is still hidden
        // then and appears within 2.5 s.
        for (int i = 0; i < 2; i++) { flag.SendMessage("OnAlert", false); a.SendMessage("OnAlert", false); }
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Night1_flag"), PlayerPrefs.GetInt("Night1_strip_a")));
        Assert.False(Shown("win"));
        Run(2.5f);
        Assert.True(Shown("win"));
    }

    [Fact]
    public void J44_WhatNightBrokeOrPlacedShowsSoInTheDay()
    {
        GameObject tool = null, mine = null, post = null, lun = null;
        ObjectToHide box = null;
        ObjectToSet_1 raft = null, buoy = null;
        ObjectToSet flag = null, pole = null;
        // World builds the same named objects in both scenes, so the Day1 load can show what
        // Night1 saved under each name.
        void World()
        {
            box = Spot<ObjectToHide>("box", null, 2, -1);
            (box.night_onBroken, box.day_onBroken) = (S("wreck"), S("dayWreck"));
            raft = Spot<ObjectToSet_1>("raft", null, 2, 2);
            buoy = Spot<ObjectToSet_1>("buoy", null, -2, 2);
            flag = Spot<ObjectToSet>("flag", null, -2, -1);
            pole = Spot<ObjectToSet>("pole", null, -4, -1); // left unplaced
            Spot<ObjectToHide>("crate", null, 4, 2); // left unbroken
            (raft.day_object, buoy.day_object, flag.day_object, pole.day_object) = (Day(raft), Day(buoy), Day(flag), Day(pole));
            mine = At(new GameObject("Min", typeof(SpriteRenderer), typeof(OnDay_OnBroken)), 0, -3);
            Box(mine, 1);
            var o = C<OnDay_OnBroken>(mine);
            (o.onBroken_Night, o.onBroken_Day) = (S("broken"), S("dayBroken"));
            // post carries DestroyOnNight, and lun carries Luncher_Sprites with three sprites.
            post = new GameObject("post", typeof(DestroyOnNight));
            lun = new GameObject("luncher", typeof(SpriteRenderer), typeof(Luncher_Sprites));
            C<Luncher_Sprites>(lun).sprites = new[] { S("s1"), S("s2"), S("s3") };
        }
        var d = Night(() => { tool = Tool(); World(); });
        Run(.5f);
        // After 0.5 s at night, post is gone and lun shows s1.
        Assert.False(post);
        Assert.Equal("s1", Spr(lun));
        // Breaks box and places raft and flag. buoy and pole are never used.
        Assert.True(Use(tool, box) && Use(tool, raft) && Use(tool, flag));
        // Moving the diver onto the mine breaks it, and it shows the night broken sprite.
        d.transform.position = mine.transform.position;
        Step();
        Assert.Equal("broken", Spr(mine));

        // Day1 has no diver, only a Player-tagged ship. World runs again and points the shared
        // variables at the new day objects.
        Load("Day1", () =>
        {
            Scenes.Camera("Day1_Camera");
            new GameObject("ship") { tag = "Player" };
            World();
        });
        Run(.5f);
        // In the day, box and mine show their day sprites and all four set targets are gone. Only
        // the day objects of raft and flag remain and are shown, and post survives.
        Assert.Equal("dayWreck", Spr(box));
        Assert.Equal("dayBroken", Spr(mine));
        Assert.False(raft || buoy || flag || pole);
        Assert.True(raft.day_object.renderer.enabled && flag.day_object.renderer.enabled);
        Assert.False(buoy.day_object || pole.day_object);
        Assert.True(post);
        Box(At(new GameObject("item"), 4, 2), 1); // a day tool hit finds no toolbar
        // No assert follows; the step only has to complete.
        Step();
    }
}
