/*
 * Builds ship levels in code, drives them with simulated pointer, mouse and key input through
 * Host, and asserts on positions, UI text, sprites, PlayerPrefs and object lifetimes. Level
 * registers and loads a scene whose builder makes the camera and its panels, then runs Ship or a
 * given player builder, then an optional extra builder. Because the player is built first, extra
 * builders can already reach it through p. Ship wires the Player_Ship components to shared child
 * objects and to the four joysticks, and stores them in fields the tests read later. Static
 * helpers make plain targets, scored foes and pickups that overlap the ship's start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Ship levels (J23-J30): the camera with its panels, the joysticks, the player ship, enemies and pickups.</summary>
public class ShipTests : TestBase
{
    /// <summary>
    /// The player and camera from the latest Level call; J29 loads a second level, and both are
    /// reassigned.
    /// </summary>
    GameObject p, cam;
    /// <summary>
    /// Set only by Ship, so they stay null in tests whose level supplies its own player builder
    /// (xUnit makes a new instance per test).
    /// </summary>
    EasyJoystick mv, bu, bo, sp;
    /// <summary>
    /// Ship copies this into Player_Ship_Moving.speed while building, so a test must set it before
    /// calling Level; otherwise it is zero.
    /// </summary>
    float speed;

    static Sprite S(string n) => Resources.Load<Sprite>(n);
    /// <summary>
    /// Adds a named child with the given component types through Scenes.Add and returns its
    /// transform.
    /// </summary>
    static Transform C(string n, Transform parent, params System.Type[] c) => Scenes.Add(n, parent, c).transform;
    static T Get<T>(Transform t) => t.GetComponent<T>();
    /// <summary>
    /// Deactivates and returns the same transform, so an object can be built and hidden in one
    /// expression.
    /// </summary>
    static Transform Off(Transform t) { t.gameObject.SetActive(false); return t; }
    /// <summary>
    /// Trigger by default; J27's wall is the only solid box made here.
    /// </summary>
    static void Box(Transform t, float w, float h, bool trigger = true)
    {
        var b = t.gameObject.AddComponent<BoxCollider2D>();
        b.size = new Vector2(w, h); b.isTrigger = trigger;
    }
    /// <summary>
    /// Four SpriteRenderer children named 0 to 3, and ten digit sprites indexed by their value, so
    /// numbers[i] is the sprite for digit i.
    /// </summary>
    static Transform Digits(string n, Transform parent)
    {
        var d = C(n, parent, typeof(PrintNumbers));
        for (int i = 0; i < 4; i++) C(i + "", d, typeof(SpriteRenderer));
        Get<PrintNumbers>(d).numbers = Enumerable.Range(0, 10).Select(i => S(i + "")).ToArray();
        return d;
    }
    /// <summary>
    /// Reads children 3, 2, 1, 0 in that order and joins their sprite names, so child 3 is treated
    /// as the leading digit and J28 and J30 can compare against text such as 0100.
    /// </summary>
    static string Shown(Transform d) => string.Concat("3210".Select(i => Get<SpriteRenderer>(d.Find(i + "")).sprite.name));
    static Transform Scan(Transform parent)
    {
        // Layer 2, a 16 by 10 trigger, and a 0.2 s Scan clip whose event is FinishGettingTargets;
        // the object starts inactive.
        var r = C("radius", parent, typeof(Animation), typeof(Player_GetTargets));
        r.gameObject.layer = 2;
        Box(r, 16, 10);
        r.animation.clip = Scenes.Clip("Scan", 0.2f, "FinishGettingTargets");
        return Off(r);
    }
    /// <summary>
    /// The mark is the aim's first child, and J26 checks its renderer's enabled flag through
    /// GetChild(0).
    /// </summary>
    static Transform Aim(Transform parent) { var a = C("aim", parent); C("mark", a, typeof(SpriteRenderer)); return a; }
    /// <summary>
    /// Joysticks sit at height 100, so an offset is relative to the stick's centre.
    /// </summary>
    static Vector2 At(EasyJoystick j, float x, float y) => (Vector2)j.transform.position + new Vector2(x, y);
    /// <summary>
    /// By default this presses 30 units straight above the centre.
    /// </summary>
    static void Down(EasyJoystick j, float x = 0, float y = 30) => Pointer.Down(j.gameObject, At(j, x, y));
    static void Up(EasyJoystick j) => Pointer.Up(j.gameObject, At(j, 0, 0));
    /// <summary>
    /// Press, one frame, release: the shortest press, which J25 and J30 use to fire one shot.
    /// </summary>
    static void Tap(EasyJoystick j) { Down(j); Host.Step(); Up(j); }
    /// <summary>
    /// Runs one simulated second, so the returned displacement reads directly as units per second.
    /// </summary>
    Vector3 Moved() { var a = p.transform.position; Host.Run(1); return p.transform.position - a; }
    static IEnumerable<T> All<T>() => Object.FindObjectsOfType(typeof(T)).Cast<T>();

    /// <summary>The camera with its panels, the ship (or `player`), then `extra`.</summary>
    void Level(string level, System.Action extra = null, System.Action player = null) => Load(level, () =>
    {
        // The camera comes first because every panel below is its child, and tests find them later
        // by path from cam.
        cam = Scenes.Camera(level + "_Camera");
        cam.AddComponent<Camera_FollowTarget>();
        Off(C("lose", cam.transform));
        // Tagged ChatBox and starts hidden; J25 expects the special weapon to show it and later
        // hide it.
        Off(C("box", C("chatBox", cam.transform), typeof(SpriteRenderer))).tag = "ChatBox";
        // J27 expects this 0.5 s clip to be playing after the ship is hit.
        C("player_OnStrike_Alert", cam.transform, typeof(Animation)).animation.clip = Scenes.Clip("Strike", 0.5f);
        // J24 and J26 send EnableAlert and DisableAlert to this object.
        C("onAlert", cam.transform, typeof(SpriteRenderer), typeof(Animation), typeof(AudioSource), typeof(Alerting)).animation.clip = Scenes.Clip("Alert", 1);
        // The root is found by its MissionComplete tag; J30 expects its inactive first child, the
        // banner, to be switched on.
        Off(C("banner", new GameObject("MissionComplete") { tag = "MissionComplete" }.transform));
        (player ?? Ship)();
        extra?.Invoke();
    });

    /// <summary>
    /// Idle joysticks are expected at CanvasGroup alpha 0.5 (J24); the stick child is what moves
    /// when dragged.
    /// </summary>
    static EasyJoystick Joy(string n, float x, Transform canvas)
    {
        var e = C(n, canvas, typeof(RectTransform), typeof(CanvasGroup), typeof(AudioSource), typeof(EasyJoystick)).GetComponent<EasyJoystick>();
        e.transform.position = new Vector3(x, 100);
        e.stick = (RectTransform)C("stick", e.transform, typeof(RectTransform));
        e.colorAlpha = new AlphaControll();
        return e;
    }

    void Ship()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        // Move on the left at x 100; the three fire sticks at 500, 600 and 700.
        mv = Joy("move", 100, canvas); bu = Joy("bullet", 500, canvas); bo = Joy("bomb", 600, canvas); sp = Joy("special", 700, canvas);
        // All ship components share one object, so a message sent to p reaches each of them.
        p = new GameObject("Player", typeof(AudioSource), typeof(BoxCollider2D), typeof(Player_Ship), typeof(Player_Ship_Moving),
            typeof(Player_Ship_Weapons), typeof(Player_Ship_Trigger), typeof(Player_Ship_UI), typeof(Player_Ship_CheckEnemies)) { tag = "Player", layer = 9 };
        var t = p.transform;
        var model = C("model", t, typeof(SpriteRenderer));
        // Shield and smoke start hidden and are handed to both Player_Ship_Trigger and
        // Player_Ship_UI below.
        var shield = Off(C("shield", t));
        var smoke = Off(C("smoke", t));
        // The launcher's obj renderer is what J27 expects hidden after a mine hit; mid, one unit
        // up, is the middle shoot point.
        var lun = C("luncher", t); C("obj", lun, typeof(SpriteRenderer));
        var mid = C("mid", lun); mid.localPosition = Vector3.up;
        C("pickUp_sound", t, typeof(AudioSource)); C("audioes", t, typeof(AudioSource));
        var ui = C("UI", t);
        Transform U(string n, System.Type c) => C(n, ui, c);
        var bar = U("bombs", typeof(SpriteRenderer));
        // Seven bar slots named 0 to 6; J25 expects slot 5 to be disabled after one bomb.
        for (int i = 0; i < 7; i++) C(i + "", bar, typeof(SpriteRenderer));
        // J25's FireBullet path relies on this inactive fireBullet child under bulletJoy.
        var joyUi = C("bulletJoy", ui); Off(C("fireBullet", joyUi));
        var fuel = U("fuel", typeof(Image));
        // The fuel bar carries its own alarm, which does not play on awake; J28 expects it to
        // start as fuel drains.
        var alarm = fuel.gameObject.AddComponent<AudioSource>();
        alarm.clip = new AudioClip(); alarm.playOnAwake = false;

        var s = p.GetComponent<Player_Ship>();
        s.model = model; s.particle_onDetroy = Host.Prefab(new GameObject("boom"));
        var m = p.GetComponent<Player_Ship_Moving>();
        m.moveJoy = mv; m.speed = speed;
        // The bullet prefab is on layer 12 with a 0.2 by 0.5 trigger and an inactive fire child,
        // which J25 expects active on a shot fired after FireBullet.
        var bullet = new GameObject("Player_Bullet_10", typeof(SpriteRenderer), typeof(Bullet1)) { layer = 12 };
        Box(bullet.transform, 0.2f, 0.5f); Off(C("fire", bullet.transform));
        var w = p.GetComponent<Player_Ship_Weapons>();
        w.luncher = lun; w.middleShootPosition = mid;
        w.bomb_loading = U("bombLoad", typeof(Image));
        w.specialWeapon_loading = U("specialLoad", typeof(Image));
        // Both loading images start empty, so J25's fill check reflects only the bomb hold.
        Get<Image>(w.bomb_loading).fillAmount = Get<Image>(w.specialWeapon_loading).fillAmount = 0;
        w.bulletCount_ui = U("bulletText", typeof(Text)); w.bomb_bar_font = U("bombText", typeof(Text));
        w.specialWeapon_font = U("specialText", typeof(Text)); w.bomb_bar = bar;
        // J25 expects bar3 on the bomb bar before any bomb is thrown.
        w.bombBars = new[] { S("bar1"), S("bar2"), S("bar3") }; w.specialWeapon_chatBox = S("chat");
        w.bullet = Host.Prefab(bullet);
        w.bomb = Host.Prefab(new GameObject("Player_Bomb_50"));
        w.particle_luncher1 = Host.Prefab(new GameObject("flash"));
        w.bulletJoy = bu; w.bombJoy = bo; w.specialWeaponJoy = sp;
        var tr = p.GetComponent<Player_Ship_Trigger>();
        tr.model = model; tr.shield = shield; tr.smoke = smoke;
        var u = p.GetComponent<Player_Ship_UI>();
        u.shield = shield; u.smoke = smoke; u.fuel_Bar = fuel; u.bullet_Count_OnJoyStick = joyUi;
        u.health_bar = U("health", typeof(Image)); u.score_text = Digits("score", ui);
        var ce = p.GetComponent<Player_Ship_CheckEnemies>();
        // minDistance 6 and an empty list that the scan fills; J26 expects the aim to move onto
        // the nearest listed target.
        ce.minDistance = 6; ce.radiousToGetTarget = Scan(t); ce.aim = Aim(t); ce.enemies = new List<Transform>();
    }

    /// <summary>A visible sprite with a trigger box and a HealthBar, tagged enemy.</summary>
    static GameObject Target(string n, float x, float y, float health = 20, params System.Type[] more)
    {
        // Extra component types go between the SpriteRenderer and the HealthBar; every target is
        // tagged enemy and has a 1 by 1 trigger at (x, y).
        var e = new GameObject(n, more.Prepend(typeof(SpriteRenderer)).Append(typeof(HealthBar)).ToArray()) { tag = "enemy" };
        e.transform.position = new Vector3(x, y);
        Box(e.transform, 1, 1);
        e.GetComponent<HealthBar>().health = health;
        return e;
    }

    /// <summary>An enemy (day-only, in the mission) with its health bar and floating score.</summary>
    static GameObject Foe(string n, float x, float y, float health)
    {
        var e = Target(n, x, y, health, typeof(Enemy), typeof(Enemy_Trigger), typeof(Scoring));
        var h = e.GetComponent<HealthBar>();
        // The health bar starts hidden; J30 expects it shown once the foe is on screen and
        // destroyed when the foe breaks.
        h.health_object = Off(C("hb", e.transform, typeof(RectTransform), typeof(Image)));
        h.health_bar = C("fill", h.health_object, typeof(Image));
        var en = e.GetComponent<Enemy>();
        en.onDay = S("day"); en.onBroken_Day = S("broken"); en.inMission = en.justForDay = true;
        // The foe's own floating score display; J30 reads it through score/font.
        Digits("font", C("score", e.transform)).gameObject.AddComponent<Animation>().clip = Scenes.Clip("Float", 1);
        return e;
    }

    /// <summary>A pickup or obstacle over the ship, with its pick-up clip.</summary>
    static GameObject Put(string n, float y = 0, bool trigger = true)
    {
        // Always placed at x 0, so a pickup overlaps the ship while it sits at its start.
        var g = new GameObject(n, typeof(Animation));
        g.transform.position = new Vector3(0, y);
        g.animation.clip = Scenes.Clip("Take", 0.5f);
        Box(g.transform, 1, 1, trigger);
        return g;
    }

    [Fact]
    public void J23_ShipSteersDriftsAndTiltsAtMost40Degrees()
    {
        // Set before Level because Ship copies it into the mover.
        speed = 10;
        Level("Day1");
        var model = Find<Player_Ship>().model;
        var t = p.transform;
        Host.Frames(2);
        // With no input, the ship still drifts about 3 units up in one second.
        Assert.Equal(3, Moved().y, 0);

        // Press up-right at (100, 100) from the stick's centre.
        Down(mv, 100, 100);
        Host.Run(1);
        // Heading 315 while the model tilts to 320, and the ship and model share one position.
        Assert.Equal(315, t.eulerAngles.z, 2);
        Assert.Equal(320, model.eulerAngles.z, 2);
        Assert.Equal(model.position, t.position);
        // About 16.26 on each axis, roughly 23 units per second along the diagonal.
        Assert.InRange(((Vector2)Moved() - new Vector2(16.26f, 16.26f)).magnitude, 0, 0.3f);

        // Drag down-left to (-30, -40): heading flips to 90, tilt is held at 40, and drift is 3
        // units left.
        Pointer.Drag(mv.gameObject, At(mv, -30, -40));
        Host.Step();
        Assert.Equal(90, t.eulerAngles.z, 2);
        Assert.Equal(40, model.eulerAngles.z, 2);
        Assert.Equal(-3, Moved().x, 0);
        Pointer.Drag(mv.gameObject, At(mv, 0, -50));
        Host.Step();
        Assert.Equal(270, t.eulerAngles.z, 2); // straight down is flattened too

        Up(mv);
        // After EndLevel the ship no longer moves, even though the level had been driving it.
        p.SendMessage("EndLevel", true);
        Assert.Equal(Vector3.zero, Moved());
    }

    [Fact]
    public void J24_JoystickFollowsPointerSpringsBackAndReleasesOnAlert()
    {
        Level("Day1");
        Host.Frames(2);
        var group = mv.GetComponent<CanvasGroup>();
        // Idle alpha is 0.5 before any press.
        Assert.Equal(0.5f, group.alpha);
        // The stick's radius is 65 (see the clamp below), so a press at (26, 39) gives input
        // (26/65, 39/65) = (0.4, 0.6) and full alpha.
        Down(mv, 26, 39);
        Host.Step();
        Assert.Equal(new Vector3(0.4f, 0.6f), mv.MoveInput());
        Assert.Equal(1, group.alpha);
        // At twice the radius the stick is clamped to 65 units down and input becomes (0, -1).
        Pointer.Drag(mv.gameObject, At(mv, 0, -130));
        Assert.Equal(new Vector2(0, -65), mv.stick.anchoredPosition);
        Assert.Equal(new Vector3(0, -1), mv.MoveInput());

        Up(mv);
        // Within half a second of release, the stick springs back to within 0.01 of centre and
        // alpha drops to 0.5.
        Host.Run(0.5f);
        Assert.InRange(mv.stick.anchoredPosition.magnitude, 0, 0.01f);
        Assert.Equal(0.5f, group.alpha);

        Down(mv);
        // An alert releases a joystick that is still held.
        cam.transform.Find("onAlert").SendMessage("EnableAlert", (object)0f);
        Assert.False(mv.IsPressed());
    }

    [Fact]
    public void J25_BulletsBombsAndSpecialWeapon()
    {
        // e1 and e2 carry Enemy_Trigger and e3 does not; all three start at health 20.
        Level("Day3", () => { Target("e1", 7, 2, 20, typeof(Enemy_Trigger)); Target("e2", -7, 3, 20, typeof(Enemy_Trigger)); Target("e3", 6, 3); });
        var w = Find<Player_Ship_Weapons>();
        Assert.Equal("bar3", Get<SpriteRenderer>(w.bomb_bar).sprite.name);
        Host.Frames(2);
        // A half-second hold leaves 87 on the counter, and the count stays the same while the
        // player is disabled.
        Down(bu); Host.Run(0.5f); Up(bu); Host.Step();
        Assert.Equal("87", Get<Text>(w.bulletCount_ui).text);
        p.SendMessage("EnablePlayer", false);
        Down(bu); Host.Run(0.5f); Up(bu); Host.Step();
        Assert.Equal("87", Get<Text>(w.bulletCount_ui).text);
        p.SendMessage("EnablePlayer", true);

        // After FireBullet, a tap should give a bullet named player_bullet_10_12 with its fire
        // child active.
        p.SendMessage("FireBullet");
        Tap(bu);
        var fire = All<Bullet1>().Single(b => b.name == "player_bullet_10_12");
        Assert.True(fire.transform.GetChild(0).gameObject.activeSelf);
        // A bullet button placed in the camera's view at (3, -3, 5); a 10-frame mouse press on it
        // spends exactly one bullet.
        var btn = new GameObject("bullet_button", typeof(BoxCollider2D), typeof(Bullet_Button_OnClick));
        btn.transform.position = cam.transform.position + new Vector3(3, -3, 5);
        Host.Run(0.3f);
        int left = int.Parse(Get<Text>(w.bulletCount_ui).text);
        Host.MouseDown(Host.ScreenPoint(btn.transform.position)); Host.Frames(10);
        Host.MouseUp(Host.ScreenPoint(btn.transform.position)); Host.Step();
        Assert.Equal(left - 1, int.Parse(Get<Text>(w.bulletCount_ui).text));

        // Half a second into a bomb hold: the text reads 5, slot 5 is hidden and the loading fill
        // is about half.
        Down(bo); Host.Run(0.5f);
        Assert.Equal("5", Get<Text>(w.bomb_bar_font).text);
        Assert.False(w.bomb_bar.Find("5").renderer.enabled);
        Assert.InRange(Get<Image>(w.bomb_loading).fillAmount, 0.4f, 0.6f);
        // After 1.1 s in total the count reads 4 and two bomb objects exist.
        Host.Run(0.6f); Up(bo);
        Assert.Equal("4", Get<Text>(w.bomb_bar_font).text);
        Assert.Equal(2, All<GameObject>().Count(b => b.name == "player_bomb_50"));

        var chat = cam.transform.Find("chatBox/box").gameObject;
        // A special tap shows the chat box with the chat sprite and leaves 1 special.
        Tap(sp);
        Assert.True(chat.activeSelf);
        Assert.Equal("chat", Get<SpriteRenderer>(chat.transform).sprite.name);
        Assert.Equal("1", Get<Text>(w.specialWeapon_font).text);
        // For 2.9 s no target loses health.
        Host.Run(2.9f);
        var hb = All<HealthBar>().ToList();
        Assert.Equal(new[] { 20f, 20f, 20f }, hb.Select(h => h.health));
        Object.Destroy(hb[2].gameObject); // a listed enemy gone before its turn
        Host.Run(0.5f);
        // Half a second later both remaining targets are at -9980, that is 20 - 10000.
        Assert.Equal(new[] { -9980f, -9980f }, hb.Take(2).Select(h => h.health));
        // The chat box is hidden again three seconds after that.
        Host.Run(3);
        Assert.False(chat.activeSelf);
    }

    [Fact]
    public void J26_ScanListsTargetsAndShipAimsAtNearest()
    {
        GameObject near = null, far = null;
        Level("Day1", () =>
        {
            near = Target("near", 3, 1);
            // The centre point is 0.5 above near, so the aim should land on (3, 1.5), not on
            // near's origin.
            C("centerPos", near.transform).localPosition = new Vector3(0, 0.5f);
            far = Target("far", -4, 4);
            Target("out", 7, 4);
            Target("low", 2, -4);
            // Untagged but still in range; the test expects it listed.
            Target("u", -1.5f, 1).tag = "Untagged";
        });
        var ce = Find<Player_Ship_CheckEnemies>();
        var lun = Find<Player_Ship_Weapons>().luncher;
        Host.Run(0.5f);
        // Names are sorted for the comparison; low, at (2, -4), is expected to be left out.
        Assert.Equal(new[] { "far", "near", "out", "u" }, ce.enemies.Select(e => e.name).OrderBy(n => n));
        Assert.Equal(new Vector3(3, 1.5f), ce.aim.position);
        Assert.True(ce.aim.GetChild(0).renderer.enabled);
        // The launcher points along the aim direction from the ship at the origin.
        Assert.Equal(new Vector3(3, 1.5f).normalized, lun.up);

        Object.Destroy(near);
        Host.Frames(2);
        // far lies about 5.66 from the ship and out about 8.1, so with near gone the aim moves to
        // far, and the launcher up becomes (-4, 4) normalised, which equals (-1, 1) normalised.
        Assert.Equal(far.transform.position, ce.aim.position);
        Assert.Equal(new Vector3(-1, 1).normalized, lun.up);
        Object.Destroy(far);
        Host.Frames(2);
        // With far gone the mark is hidden, even though out and u remain in the list.
        Assert.False(ce.aim.GetChild(0).renderer.enabled);
    }

    /// <summary>Stands in for the diver's weapons, which take GetAngle.</summary>
    class AngleLog : MonoBehaviour
    {
        /// <summary>
        /// Each vector received through a GetAngle message, in arrival order.
        /// </summary>
        public readonly List<Vector3> got = new List<Vector3>();
        void GetAngle(Vector3 v) => got.Add(v);
    }

    [Fact]
    public void J26_DiverAimsOnAlertAndEndsItWithNoEnemy()
    {
        GameObject e = null, g = null;
        // The player builder replaces Ship, so the joysticks stay null; the extra target e sits at
        // (2, 2).
        Level("Night1", () => e = Target("e", 2, 2), () =>
        {
            g = new GameObject("Diver", typeof(Player_Diver_CheckEnemies), typeof(AngleLog)) { tag = "Player" };
            var d = g.GetComponent<Player_Diver_CheckEnemies>();
            d.minDistance = 9; d.radiousToGetTarget = Scan(g.transform); d.aim = Aim(g.transform); d.enemies = new List<Transform>();
        });
        var log = g.GetComponent<AngleLog>().got;
        var alert = cam.transform.Find("onAlert");
        Host.Run(1);
        // Before any alert, no angle is sent.
        Assert.Empty(log);
        alert.SendMessage("EnableAlert", (object)0f);
        Host.Run(0.5f);
        // Once the alert is on, the diver sends e's position as its angle.
        Assert.Equal(new Vector3(2, 2), log.Last());
        g.transform.position = new Vector3(0, -6); // more than 5 below the alert's start
        alert.SendMessage("DisableAlert");
        log.Clear();
        Host.Step();
        // After DisableAlert, with the diver moved down, angles are sent again on the very next
        // frame.
        Assert.NotEmpty(log);

        Object.Destroy(e);
        Host.Run(3);
        // With no enemy left, within three seconds the alert renderer is off and the aim is
        // inactive.
        Assert.False(alert.renderer.enabled);
        Assert.False(g.GetComponent<Player_Diver_CheckEnemies>().aim.gameObject.activeSelf);
    }

    [Fact]
    public void J27_PickupsAndHitsByOverlap()
    {
        // The saved fuel is read when the level loads, so it is set before Level.
        PlayerPrefs.SetFloat("Day1_fuel", 0.5f);
        Level("Day1");
        var ui = Find<Player_Ship_UI>(); var w = Find<Player_Ship_Weapons>(); var tr = Find<Player_Ship_Trigger>();
        Host.Frames(2);
        Tap(bu);
        // All four pickups overlap the ship in the same frame.
        GameObject hit = Put("enemy_bullet_30"), fuel = Put("fuel_box_0.25");
        Put("fire_bullet"); Put("bullet_box");
        Host.Frames(2);
        // One hit and one fuel box: health 70 and fuel 0.5 + 0.25 = 0.75; the strike alert plays.
        Assert.Equal(70, ui.health);
        Assert.Equal(0.75f, ui.fuel, 2);
        Assert.True(w.fireBullet);
        Assert.Equal("90", Get<Text>(w.bulletCount_ui).text);
        Assert.True(cam.transform.Find("player_OnStrike_Alert").animation.isPlaying);
        Host.Run(1.5f);
        // The fuel box is destroyed once its 0.5 s Take clip has run.
        Assert.False(fuel);
        // The hitting bullet is destroyed so that only the health box counts next; health reaches
        // 90.
        Put("health_box_20"); Object.Destroy(hit);
        Host.Frames(2);
        Assert.Equal(90, ui.health);

        // A bullet arriving one frame after the shield leaves health at 90, and the shield is off
        // within ten seconds.
        Put("shield"); Host.Step(); Put("enemy_bullet_30");
        Host.Frames(2);
        Assert.Equal(90, ui.health);
        Host.Run(10);
        Assert.False(tr.shield.gameObject.activeSelf);

        // A mine takes health to 70, disables its own collider and hides the launcher.
        var mine = Put("Min_20");
        Host.Frames(2);
        Assert.Equal(70, ui.health);
        Assert.False(mine.collider2D.enabled);
        Assert.False(p.transform.Find("luncher/obj").renderer.enabled);
        // Moving the mine away; the model is expected to be blinking (renderer off) 0.1 s later.
        mine.transform.position = new Vector3(0, 3);
        Host.Run(0.1f);
        Assert.False(tr.model.renderer.enabled);
        var mine2 = Put("Min_0");
        Host.Frames(2);
        Assert.True(mine.collider2D.enabled); // a second hit while blinking frees the first
        mine2.transform.position = new Vector3(0, 3);
        // After 1.2 s the model is visible again and the second mine's collider is back.
        Host.Run(1.2f);
        Assert.True(tr.model.renderer.enabled && mine2.collider2D.enabled);

        // A ship placed 0.3 above drops health to 40 and pushes the player to y -1.
        Put("Ship_1", 0.3f);
        Host.Frames(2);
        Assert.Equal(40, ui.health);
        Assert.Equal(-1, p.transform.position.y);
        Host.Run(1.5f);
        // A solid wall tagged wall just below, with one point per wall hit, leaves health at 36
        // after five frames.
        tr.dec_health_wall = 1; Put("wall", -1, false).tag = "wall";
        Host.Frames(5);
        Assert.Equal(36, ui.health);
    }

    [Fact]
    public void J28_FuelHealthSmokeAndScore()
    {
        // Saved fuel 0.201, set before Level so the load reads it.
        PlayerPrefs.SetFloat("Day2_fuel", 0.201f);
        Level("Day2", () => Foe("Jip_1", 5, 3, 10));
        var ui = Find<Player_Ship_UI>();
        var alarm = ui.fuel_Bar.audio;
        Host.Step();
        float f = ui.fuel;
        Assert.False(alarm.isPlaying);
        Host.Frames(10);
        // Ten frames drain 10 × 0.0003 × 0.75 = 0.00225, the fill follows the fuel value, and the
        // alarm starts.
        Assert.Equal(10 * 0.0003f * 0.75f, f - ui.fuel, 5);
        Assert.Equal(ui.fuel, Get<Image>(ui.fuel_Bar).fillAmount);
        Assert.True(alarm.isPlaying);

        // This bullet leaves the health fill at 0.24 and shows the smoke; a health box of 1 hides
        // the smoke again.
        Put("enemy_bullet_76");
        Host.Frames(2);
        Assert.True(ui.smoke.gameObject.activeSelf);
        Assert.Equal(0.24f, Get<Image>(ui.health_bar).fillAmount, 5);
        Put("health_box_1");
        Host.Frames(2);
        Assert.False(ui.smoke.gameObject.activeSelf);

        // The t key is expected to show 0100 on the score display.
        Host.Press("t");
        Host.Step();
        Assert.Equal("0100", Shown(ui.score_text));
        Put("Min_25");
        Host.Frames(2);
        // The mine spawns a clone of the ship's boom prefab.
        Assert.Contains(All<GameObject>(), g => g.name == "boom(Clone)");
    }

    [Fact]
    public void J29_ShipAndDiverLose()
    {
        speed = 10;
        // Almost no fuel and two earlier losses, both set before Level reads them.
        PlayerPrefs.SetFloat("Day1_fuel", 0.001f); PlayerPrefs.SetInt("Day1_LoseCount", 2);
        Level("Day1");
        // No destroy particle here, so the check covers only the lose panel and the stopped ship.
        Find<Player_Ship>().particle_onDetroy = null;
        var lose = cam.transform.Find("lose").gameObject;
        // After six frames the ship has stopped and its launcher is destroyed, but the lose panel
        // is not shown yet.
        Host.Frames(6);
        Assert.Equal(Vector3.zero, Moved());
        Assert.False(lose.activeSelf);
        Assert.False(Find<Player_Ship_Weapons>().luncher);
        Host.Run(0.5f);
        // Half a second later the panel is shown, there is no BackButton on the camera, and the
        // count has risen to 3.
        Assert.True(lose.activeSelf);
        Assert.False(cam.GetComponent<BackButton>());
        Assert.Equal(3, PlayerPrefs.GetInt("Day1_LoseCount"));

        Level("Night1", null, () =>
        {
            p = new GameObject("Diver", typeof(AudioSource), typeof(Animation), typeof(Player_Diver)) { tag = "Player" };
            // A 2 s die clip under the name Player_Diver_Die.
            p.animation.AddClip(Scenes.Clip("Die", 2), "Player_Diver_Die");
            C("UI", p.transform);
        });
        lose = cam.transform.Find("lose").gameObject;
        Host.Frames(2);
        p.SendMessage("Lose");
        // The lose panel stays hidden at 0.9 s and appears by 1.1 s.
        Host.Run(0.9f);
        Assert.False(lose.activeSelf);
        Host.Run(0.2f);
        Assert.True(lose.activeSelf);
        Assert.False(cam.GetComponent<BackButton>());
        Assert.Equal(1, PlayerPrefs.GetInt("Night1_LoseCount"));
    }

    [Fact]
    public void J30_EnemiesTakeDamageBreakScoreAndCountForMission()
    {
        GameObject foe = null, passed = null;
        Level("Day1", () =>
        {
            // Set inside extra because p is built before extra runs.
            Get<Player_Ship>(p.transform).maxEnemyToEndLevel = 1;
            foe = Foe("Ship_EndLevel", 0, 4, 20);
            passed = Foe("passed", 3, -3, 10);
        });
        var hb = foe.GetComponent<HealthBar>();
        var score = Find<Player_Ship_UI>().score_text;
        // After EndLevel, the foe at (0, 4) shows its day sprite and health bar, the foe at (3,
        // -3) is destroyed, and the two mission keys read true and false.
        p.SendMessage("EndLevel", true);
        Host.Run(0.2f);
        Assert.Equal("day", foe.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(hb.health_object.gameObject.activeSelf);
        Assert.False(passed);
        Assert.Equal("true", PlayerPrefs.GetString("Day1_Mission_passed"));
        Assert.Equal("false", PlayerPrefs.GetString("Day1_Mission_Ship_EndLevel"));

        Tap(bu);
        Host.Run(0.5f);
        // One tap takes health from 20 to 10, so the fill is 10 / 20 = 0.5.
        Assert.Equal(10, hb.health);
        Assert.Equal(0.5f, Get<Image>(hb.health_bar).fillAmount);
        Tap(bu);
        Host.Run(0.5f);
        // The second tap breaks the foe: broken sprite, untagged, collider gone, 0100 on both
        // score displays, the mission keys set and the banner shown.
        Assert.Equal("broken", foe.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Untagged", foe.tag);
        Assert.False(foe.collider2D);
        Assert.Equal("0100", Shown(foe.transform.Find("score/font")));
        Assert.Equal("0100", Shown(score));
        Assert.Equal(1, PlayerPrefs.GetInt("Day1_Ship_EndLevel"));
        Assert.Equal("true", PlayerPrefs.GetString("Day1_Mission_Ship_EndLevel"));
        Assert.True(GameObject.FindWithTag("MissionComplete").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("true", PlayerPrefs.GetString("Day1_Mission_@MM@EndLevel"));
        Assert.False(hb.health_object);
    }
}
