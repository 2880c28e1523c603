using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class DiverTests : TestBase
{
    static GameObject cam, diver;

    static GameObject A(string n, GameObject p, params Type[] t) => Scenes.Add(n, p ? p.transform : null, t);
    static GameObject At(GameObject g, float x, float y) { g.transform.position = new Vector3(x, y); return g; }
    static T C<T>(GameObject g) => g.GetComponent<T>();
    static Transform Child(string path) => cam.transform.Find(path);
    static bool Shown(string path) => Child(path).gameObject.activeSelf;
    static BoxCollider2D Box(GameObject g, float size, bool trigger = true)
    {
        var b = g.GetComponent<BoxCollider2D>() ?? g.AddComponent<BoxCollider2D>();
        b.size = Vector2.one * size;
        b.isTrigger = trigger;
        return b;
    }
    static GameObject[] Named(string n) => ((GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject))).Where(g => g.name == n).ToArray();
    static GameObject Enemy(float x, float y) =>
        At(new GameObject("boat", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(HealthBar)) { tag = "enemy" }, x, y);
    static void Alert() => Child("onAlert").SendMessage("EnableAlert", 0f, SendMessageOptions.RequireReceiver);
    /// <summary>An object with a trigger box laid over the diver.</summary>
    static GameObject Touch(string n, params Type[] t)
    {
        var g = new GameObject(n, t);
        g.transform.position = diver.transform.position;
        Box(g, 1);
        return g;
    }
    /// <summary>A tool target (ObjectToHide, ObjectToSet, ObjectToSet_1) taking the tool named "bomb".</summary>
    static T Spot<T>(string n, GameObject p, float x, float y) where T : Component
    {
        var g = At(A(n, p, typeof(SpriteRenderer), typeof(AudioSource), typeof(T)), x, y);
        Box(g, 1, false);
        dynamic t = C<T>(g);
        t.itemName = "bomb";
        t.dec = .25f;
        return C<T>(g);
    }
    static Transform Day(Component s) => A("day", s.gameObject, typeof(SpriteRenderer), typeof(BoxCollider2D)).transform;
    static GameObject Tool()
    {
        var tool = A("bomb", At(new GameObject("tools", typeof(SpriteRenderer)), -4, -3), typeof(SpriteRenderer), typeof(Game_SelectedTool), typeof(Dragable));
        var g = C<Game_SelectedTool>(tool);
        g.hale = A("hale", tool, typeof(SpriteRenderer)).transform;
        (g.level1_sprite, g.level1_sprite_green) = (S("l1"), S("l1g"));
        C<Dragable>(tool).returnObject = true;
        Box(tool, 1);
        return tool;
    }
    static void Press(GameObject tool, Component target)
    {
        Host.MouseDown(Host.ScreenPoint(tool.transform.position));
        Host.Step();
        Host.MoveMouse(Host.ScreenPoint(target.transform.position));
    }
    static void Release()
    {
        Host.MouseUp(Input.mousePosition);
        Host.Step();
    }
    /// <summary>Drags the tool onto the target and holds it there until the target is done.</summary>
    static bool Use(GameObject tool, Component target)
    {
        Press(tool, target);
        var done = Host.RunUntil(() => !target.collider2D.enabled, 50);
        Release();
        return done;
    }
    static Sprite S(string n) => new Sprite { name = n };

    static EasyJoystick Joy(string n, GameObject canvas)
    {
        var j = C<EasyJoystick>(A(n, canvas, typeof(RectTransform), typeof(CanvasGroup), typeof(EasyJoystick)));
        j.stick = (RectTransform)A("stick", j.gameObject, typeof(RectTransform)).transform;
        j.colorAlpha = new AlphaControll();
        return j;
    }

    static Transform Tools(string n)
    {
        var g = C<Game_Diver_UI_Invisible>(A(n, cam, typeof(Animation), typeof(Game_Diver_UI_Invisible)));
        g.visible = Scenes.Clip("visible", .2f);
        g.invisible = Scenes.Clip("invisible", .2f);
        return g.transform;
    }

    /// <summary>Children "1".."n" each holding a child with the given component.</summary>
    static Transform Icons(string n, GameObject p, int count, Type t)
    {
        var g = A(n, p);
        for (int i = 1; i <= count; i++) A("i", A("" + i, g), t);
        return g.transform;
    }

    /// <summary>PrintNumbers with children "0".."n-1" and digit sprites named "0".."9".</summary>
    static GameObject Digits(GameObject g, int n)
    {
        for (int i = 0; i < n; i++) A("" + i, g, typeof(SpriteRenderer));
        g.AddComponent<PrintNumbers>().numbers = Enumerable.Range(0, 10).Select(i => S("" + i)).ToArray();
        return g;
    }
    static string Number(Transform t) =>
        string.Concat(Enumerable.Range(0, t.childCount).Reverse().Select(i => C<SpriteRenderer>(t.Find("" + i).gameObject).sprite.name));

    /// <summary>A night level: the camera with its children, the joysticks, the tool bar and the diver with its scripts.</summary>
    static GameObject Night(string level = "Night1", Action build = null)
    {
        Load(level, () =>
        {
            cam = Scenes.Camera(level + "_Camera");
            cam.AddComponent<Drag>();
            cam.AddComponent<Camera_FollowTarget>();
            A("onAlert", cam, typeof(SpriteRenderer), typeof(Animation), typeof(AudioSource), typeof(Alerting)).renderer.enabled = false;
            foreach (var n in new[] { "Buttons", "Guide", "lose", "win" }) A(n, cam).SetActive(n.Length > 4);
            A("0", A("chatBox", cam));
            A("player_OnStrike_Alert", cam, typeof(Animation)).animation.clip = Scenes.Clip("strike", .3f);
            new GameObject("toolBar", typeof(Image), typeof(ObjectToHide_ToolBar)) { tag = "Tools_Bar" };
            A("0", new GameObject("missions") { tag = "MissionComplete" }).SetActive(false);

            diver = new GameObject("diver", typeof(SpriteRenderer), typeof(Animation), typeof(AudioSource), typeof(Player_Diver),
                typeof(Player_Diver_Moving), typeof(Player_Diver_UI), typeof(Player_Diver_Weapons), typeof(Player_Diver_Trigger),
                typeof(Player_Diver_CheckEnemies)) { tag = "Player" };
            diver.transform.position = new Vector3(0, 0, 15);
            Box(diver, 1);
            var swim = new AnimationClip { name = "swim", looping = true };
            swim.SetCurve("", typeof(Player_Diver_Moving), "speed_animation", new AnimationCurve(new Keyframe(0, 1)));
            diver.animation.clip = swim;
            var ui = A("UI", diver);
            var canvas = new GameObject("canvas", typeof(RectTransform), typeof(Canvas));

            var m = C<Player_Diver_Moving>(diver);
            m.moveJoy = Joy("move", canvas);
            m.underWaterJoy = Joy("under", canvas);
            m.rightTools = Tools("right");
            m.leftTools = Tools("left");

            var u = C<Player_Diver_UI>(diver);
            u.oxygen_bar = A("oxygen", ui, typeof(Image)).transform;
            u.health_bar = A("health", ui, typeof(Image)).transform;
            u.score_text = Digits(A("score", ui), 4).transform;

            var w = C<Player_Diver_Weapons>(diver);
            w.shootJoy = Joy("shoot", canvas);
            w.bombJoy = Joy("bombJoy", canvas);
            w.luncher = A("luncher", diver).transform;
            w.middleShootPosition = At(A("mid", diver), 0, 1).transform;
            w.bulletCounter_text = A("count", ui, typeof(Text)).transform;
            w.bulletSymbol_ui = Icons("mags", ui, 3, typeof(Image));
            w.bombCount = Icons("bombs", ui, 5, typeof(SpriteRenderer));
            w.bomb_font = A("bombText", ui, typeof(Text)).transform;
            w.bomb_loading = A("loading", ui, typeof(Image)).transform;
            C<Image>(w.bomb_loading.gameObject).fillAmount = 0;
            w.bullet = Host.Prefab(new GameObject("Bullet"));
            w.bomb = Host.Prefab(new GameObject("Bomb"));
            var sw = canvas.AddComponent<Game_Diver_JoyStick_Switch>();
            (sw.underWater, sw.shoot, sw.bomb, sw.ui) = (m.underWaterJoy.transform, w.shootJoy.transform, w.bombJoy.transform, A("labels", canvas).transform);

            var c = C<Player_Diver_CheckEnemies>(diver);
            c.minDistance = 20;
            c.enemies = new System.Collections.Generic.List<Transform>();
            c.aim = A("aim", diver).transform;
            A("mark", c.aim.gameObject, typeof(SpriteRenderer));
            var scan = A("scan", diver, typeof(Animation), typeof(Player_GetTargets));
            scan.animation.clip = Scenes.Clip("scan", .2f, "FinishGettingTargets");
            Box(scan, 20);
            scan.SetActive(false);
            c.radiousToGetTarget = scan.transform;
            build?.Invoke();
        });
        return diver;
    }

    [Fact]
    public void J38_JoystickTurnsAndSwimsTheDiverHidesTheToolsAndDivesAndSurfaces()
    {
        var d = Night();
        var m = C<Player_Diver_Moving>(d);
        var tools = m.rightTools.animation;
        Host.Frames(2);
        Pointer.Down(m.moveJoy.gameObject, new Vector2(65, 0));
        Host.Run(.5f);
        Assert.Equal(270, d.transform.eulerAngles.z, 1);
        Assert.InRange(d.transform.position.x, 4, 5);
        Assert.True(d.animation.IsPlaying("swim"));
        Assert.Equal("invisible", tools.clip.name);

        Pointer.Up(m.moveJoy.gameObject, Vector2.zero);
        Host.Run(.3f);
        var x = d.transform.position.x;
        Host.Run(.2f);
        Assert.Equal(x, d.transform.position.x);
        Assert.False(d.animation.isPlaying);
        Assert.Equal("visible", tools.clip.name);

        Pointer.Down(m.underWaterJoy.gameObject, Vector2.zero);
        Host.Step();
        Assert.Equal(new Vector3(x, 0, 20), d.transform.position);
        Assert.Equal(.9f, d.transform.localScale.x, 3);
        Assert.Equal(.5f, C<SpriteRenderer>(d).color.a);
        Pointer.Up(m.underWaterJoy.gameObject, Vector2.zero);
        Host.Step();
        Assert.Equal(15, d.transform.position.z);
        Assert.Equal(Vector3.one, d.transform.localScale);
    }

    [Fact]
    public void J39_OxygenDrainsUnderWaterRefillsAboveAndRunsOutIntoALoss_ScoreShows()
    {
        var d = Night(build: () =>
        {
            C<Player_Diver_UI>(diver).dec_oxygen = .02f;
            Digits(A("font", A("score", new GameObject("wreck", typeof(Scoring))), typeof(Animation)), 3);
        });
        var u = C<Player_Diver_UI>(d);
        var oxygen = C<Image>(u.oxygen_bar.gameObject);
        var under = C<Player_Diver_Moving>(d).underWaterJoy.gameObject;
        Host.Frames(2);
        Host.Press("t");
        Host.Step();
        Assert.Equal("0100", Number(u.score_text));

        Pointer.Down(under, Vector2.zero);
        Host.Frames(10);
        Assert.Equal(.8f, oxygen.fillAmount, 3);
        Pointer.Up(under, Vector2.zero);
        Host.Frames(10);
        Assert.Equal(.9f, oxygen.fillAmount, 3);
        Pointer.Down(under, Vector2.zero);
        Host.Run(1);
        Assert.Equal(0, oxygen.fillAmount);
        Assert.False(Shown("lose"));
        Host.Run(1);
        Assert.True(Shown("lose"));
        Assert.Equal(1, PlayerPrefs.GetInt("Night1_LoseCount"));
    }

    [Fact]
    public void J40_OnAlertTheDiverAimsShootsSwapsMagazinesBombsWithReloadAndRefillsFromAnUziBox()
    {
        var d = Night(build: () => Enemy(3, 3));
        var w = C<Player_Diver_Weapons>(d);
        var sw = Find<Game_Diver_JoyStick_Switch>();
        Text count = C<Text>(w.bulletCounter_text.gameObject), bombs = C<Text>(w.bomb_font.gameObject);
        Func<int, bool> mag = i => C<Image>(w.bulletSymbol_ui.Find(i + "/i").gameObject).enabled;
        Host.Frames(2);
        Assert.False(sw.shoot.gameObject.activeSelf);
        Alert();
        Host.Run(.5f);
        Assert.True(sw.shoot.gameObject.activeSelf && sw.bomb.gameObject.activeSelf);
        Assert.False(sw.underWater.gameObject.activeSelf);
        Assert.Equal(sw.shoot, sw.ui.parent);

        Pointer.Down(w.shootJoy.gameObject, Vector2.zero);
        Assert.True(Host.RunUntil(() => Named("bullet").Length == 1));
        Assert.Equal(315, d.transform.eulerAngles.z, 1);
        Assert.Equal(315, Named("bullet")[0].transform.eulerAngles.z, 1);
        Assert.Equal("44", count.text);
        Assert.True(Host.RunUntil(() => !mag(3)));
        Assert.Equal("45", count.text);
        Assert.Equal(45, Named("bullet").Length);
        Assert.True(mag(2));

        Pointer.Up(w.shootJoy.gameObject, Vector2.zero);
        Pointer.Down(w.bombJoy.gameObject, Vector2.zero);
        Host.Step();
        Assert.Equal("4", bombs.text);
        Assert.False(w.bombCount.Find("5/i").renderer.enabled);
        Host.Run(.8f);
        Assert.Single(Named("bomb"));
        Host.Run(.4f);
        Assert.Equal("3", bombs.text);

        Pointer.Up(w.bombJoy.gameObject, Vector2.zero);
        var box = At(new GameObject("uzi_box", typeof(Animation)), 0, 0);
        Box(box, 1);
        Host.Step();
        Assert.True(mag(3));
        Assert.Equal(5, w.bombIndex);
        Host.Run(1.6f);
        Assert.False(box);
    }

    [Fact]
    public void J41_BulletsHurtBottlesHealShipsKnockBackWithBlinkingAndMinesKill()
    {
        var d = Night(build: () => C<Player_Diver_UI>(diver).health = 100);
        var hp = C<Image>(C<Player_Diver_UI>(d).health_bar.gameObject);
        var joy = C<Player_Diver_Moving>(d).moveJoy.gameObject;
        Host.Frames(2);
        Touch("enemy_bullet_20");
        Host.Step();
        Assert.Equal(.8f, hp.fillAmount, 3);
        Assert.True(Child("player_OnStrike_Alert").animation.isPlaying);

        var bottle = Touch("bottle_10", typeof(Animation), typeof(AudioSource));
        bottle.audio.clip = new AudioClip();
        A("0", bottle);
        A("1", bottle);
        Host.Step();
        Assert.Equal(.9f, hp.fillAmount, 3);
        Assert.False(bottle.collider2D);
        Assert.Equal(1, bottle.transform.childCount);
        Host.Run(1.3f);
        Assert.False(bottle);

        Touch("Ship");
        Host.Step();
        Assert.Equal(.6f, hp.fillAmount, 3);
        Assert.Equal(180, d.transform.eulerAngles.z, 1);
        Assert.Equal(20, d.transform.position.z);
        Pointer.Down(joy, new Vector2(65, 0));
        Host.Run(.9f);
        Assert.Equal(180, d.transform.eulerAngles.z, 1);
        Host.Run(.3f);
        Assert.Equal(270, d.transform.eulerAngles.z, 1);
        Assert.Equal(-1, d.transform.position.y, 1);
        Assert.Equal(15, d.transform.position.z);

        Pointer.Up(joy, Vector2.zero);
        var mine = Touch("Min", typeof(SpriteRenderer), typeof(OnDay_OnBroken));
        C<OnDay_OnBroken>(mine).onBroken_Night = S("broken");
        Host.Step();
        Assert.Equal("broken", C<SpriteRenderer>(mine).sprite.name);
        Assert.True(Host.RunUntil(() => Shown("lose"), 60));
    }

    [Fact]
    public void J42_AirAlertAndLampRaiseTheAlertWhichEndsOnceNoEnemyIsLeft()
    {
        GameObject enemy = null, plane = null, lamp = null;
        var d = Night(build: () =>
        {
            enemy = Enemy(3, 3);
            plane = At(new GameObject("plane", typeof(Monavar_Havayi)), 0, 2);
            Box(plane, 4).enabled = false;
            A("shadow", plane).SetActive(false);
            lamp = A("lamp", At(new GameObject("lamps"), 10, 0), typeof(Lamp_Rotate));
            Box(lamp, 3);
        });
        var under = C<Player_Diver_Moving>(d).underWaterJoy.gameObject;
        Func<bool> on = () => Child("onAlert").renderer.enabled;
        Func<float> angle = () => lamp.transform.localEulerAngles.z;
        Host.Frames(2);
        Assert.True(plane.transform.GetChild(0).gameObject.activeSelf);
        Host.Run(3.9f);
        Assert.False(on());
        Assert.InRange(angle(), 35, 40);
        Assert.True(Host.RunUntil(on, 10));
        var a = angle();
        Host.Run(2);
        Assert.True(on());
        Assert.Equal(a, angle());
        Assert.Equal(enemy.transform, C<Player_Diver_CheckEnemies>(d).target);

        UnityEngine.Object.Destroy(enemy);
        Assert.True(Host.RunUntil(() => !on(), 100));
        Host.Run(.5f);
        Assert.True(angle() > a + 4);

        Pointer.Down(under, Vector2.zero);
        lamp.transform.parent.position = d.transform.position;
        Host.Run(.5f);
        Assert.False(on());
        Pointer.Up(under, Vector2.zero);
        Assert.True(Host.RunUntil(on, 10));
    }

    [Fact]
    public void J43_ADraggedToolFillsTheBarOnItsTargetThenBreaksPlacesStartsADynamiteAndOpensTheWin()
    {
        GameObject tool = null, dyn = null;
        ObjectToHide box = null;
        ObjectToSet_1 a = null, b = null;
        ObjectToSet flag = null;
        Text timer = null;
        Night(build: () =>
        {
            tool = Tool();
            box = Spot<ObjectToHide>("box", null, 2, -1);
            (box.inMission, box.night_onBroken) = (true, S("wreck"));
            At(A("bar_position", box.gameObject), 2, 0);
            var strips = new GameObject("strips", typeof(Manage_Strip));
            a = Spot<ObjectToSet_1>("strip_a", strips, 2, 2);
            b = Spot<ObjectToSet_1>("strip_b", strips, -2, 2);
            dyn = A("dynamite", a.gameObject, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource), typeof(Dynamite));
            a.night_object = dyn.transform;
            C<Dynamite>(dyn).text_timer = A("text", dyn, typeof(Text)).transform;
            flag = Spot<ObjectToSet>("flag", null, -2, -1);
            flag.endLevel = true;
            var t = new GameObject("timer", typeof(Text), typeof(AudioSource), typeof(Dynamite_Timer)) { tag = "Dynamite_Timer" };
            timer = C<Text>(t);
            C<Dynamite_Timer>(t).inActiveSymbol = A("off", t, typeof(SpriteRenderer)).transform;
            C<Dynamite_Timer>(t).dynamiteSymbol = A("symbol", t, typeof(Animation)).transform;
            var times = new GameObject("times", typeof(Dynamite_Times)) { tag = "DynamiteTimes" };
            C<Dynamite_Times>(times).times = new[] { 60 };
            A("Text", A("aim1", times, typeof(Dynamite_MetrLine_Timer)), typeof(Text));
        });
        var bar = Find<ObjectToHide_ToolBar>();
        Host.Run(.5f);
        Assert.Equal("l1", C<SpriteRenderer>(tool.transform.parent.gameObject).sprite.name);
        Assert.False(tool.renderer.enabled);

        Press(tool, box);
        Assert.Equal("bomb", tool.name);
        Assert.True(tool.renderer.enabled && C<Game_SelectedTool>(tool).hale.renderer.enabled);
        Assert.Equal(.95f, tool.transform.parent.localScale.x, 3);
        Host.Frames(3);
        Assert.Equal(new Vector2(2, -1), (Vector2)tool.transform.position);
        Assert.Equal(new Vector3(2, 0, -25), bar.transform.position);
        Assert.InRange(C<Image>(bar.gameObject).fillAmount, .2f, .8f);
        Assert.True(Host.RunUntil(() => !box.collider2D.enabled, 10));
        Assert.Equal("wreck", C<SpriteRenderer>(box.gameObject).sprite.name);
        Assert.Equal(1, C<Image>(bar.gameObject).fillAmount);
        Assert.Equal(1, PlayerPrefs.GetInt("Night1_box"));
        Assert.True(GameObject.FindWithTag("MissionComplete").transform.GetChild(0).gameObject.activeSelf);
        Release();
        Assert.Equal(new Vector2(-4, -3), (Vector2)tool.transform.position);
        Host.Run(1);
        Assert.Equal(0, C<Image>(bar.gameObject).fillAmount);

        Assert.True(Use(tool, a));
        Host.Step();
        Assert.False(b);
        Assert.Null(dyn.transform.parent);
        Assert.True(dyn.renderer.enabled);
        Assert.Equal("3", C<Text>(dyn.transform.GetChild(0).gameObject).text);
        Assert.Equal("--:--", timer.text);
        Assert.Equal("true", PlayerPrefs.GetString("Itemstrip_a2"));

        Assert.True(Use(tool, flag));
        Assert.False(Shown("win"));
        Host.Run(2.5f);
        Assert.True(Shown("win"));
    }

    [Fact]
    public void J44_WhatANightRunBrokeOrPlacedShowsBrokenOrPlacedInTheDay()
    {
        GameObject tool = null, mine = null, post = null, lun = null;
        ObjectToHide box = null;
        ObjectToSet_1 raft = null, buoy = null;
        ObjectToSet flag = null;
        void World()
        {
            box = Spot<ObjectToHide>("box", null, 2, -1);
            (box.night_onBroken, box.day_onBroken) = (S("wreck"), S("dayWreck"));
            raft = Spot<ObjectToSet_1>("raft", null, 2, 2);
            buoy = Spot<ObjectToSet_1>("buoy", null, -2, 2);
            flag = Spot<ObjectToSet>("flag", null, -2, -1);
            (raft.day_object, buoy.day_object, flag.day_object) = (Day(raft), Day(buoy), Day(flag));
            mine = At(new GameObject("Min", typeof(SpriteRenderer), typeof(OnDay_OnBroken)), 0, -3);
            Box(mine, 1);
            (C<OnDay_OnBroken>(mine).onBroken_Night, C<OnDay_OnBroken>(mine).onBroken_Day) = (S("broken"), S("dayBroken"));
            post = new GameObject("post", typeof(DestroyOnNight));
            lun = new GameObject("luncher", typeof(SpriteRenderer), typeof(Luncher_Sprites));
            C<Luncher_Sprites>(lun).sprites = new[] { S("s1"), S("s2"), S("s3") };
        }
        var d = Night(build: () => { tool = Tool(); World(); });
        Host.Run(.5f);
        Assert.False(post);
        Assert.Equal("s1", C<SpriteRenderer>(lun).sprite.name);
        Assert.True(Use(tool, box) && Use(tool, raft) && Use(tool, flag));
        d.transform.position = mine.transform.position;
        Host.Step();
        Assert.Equal("broken", C<SpriteRenderer>(mine).sprite.name);

        Load("Day1", () =>
        {
            Scenes.Camera("Day1_Camera");
            new GameObject("ship") { tag = "Player" };
            World();
        });
        Host.Run(.5f);
        Assert.Equal("dayWreck", C<SpriteRenderer>(box.gameObject).sprite.name);
        Assert.Equal("dayBroken", C<SpriteRenderer>(mine).sprite.name);
        Assert.False(raft || buoy || flag);
        Assert.True(raft.day_object.renderer.enabled && flag.day_object.renderer.enabled);
        Assert.False(buoy.day_object);
        Assert.True(post);
        Assert.Equal("s1", C<SpriteRenderer>(lun).sprite.name);
    }
}
