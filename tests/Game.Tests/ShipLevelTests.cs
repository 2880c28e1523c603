/*
 * Builds ship levels in code and checks enemy fire, dynamite blasts, camera following and zoom,
 * the level bar, checkpoints, missions and the win board. Each test calls Load with a builder that
 * uses Day, Ship, Foe, Target and Shot. It then runs Host for a time, a number of frames or until
 * a condition holds, and asserts on transforms, UI text, PlayerPrefs and EncryptedPlayerPrefs.
 * Ship and Day store the built ship, level bar and win board in static fields; test bodies read
 * these after Load, and each new build overwrites them. Day places the camera, banners, ship,
 * level bar and win panel in that order, with the bar's end height passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Ship levels (J31-J37): enemy fire, blasts, camera, level bar, checkpoints, missions, win.</summary>
public class ShipLevelTests : TestBase
{
    /// <summary>
    /// Set by Ship and read by the test bodies once the scene is built.
    /// </summary>
    static GameObject ship;
    /// <summary>
    /// Set by Day, together with win.
    /// </summary>
    static InGamePlay_LevelBar bar;
    static Win win;

    [Fact]
    public void J31_EnemiesAimAndFireBurstsThatSpeedUpByLevelHitAndAreCulled()
    {
        // Filled in Load's builder, so the launchers can be checked after the run.
        var foes = new List<Enemy_Weapon>();
        Load("Day2", () =>
        {
            // The camera sits at z -10 over the origin, so foes at x 0 and 6 are on screen and the
            // one at 12 is not.
            new GameObject("cam", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
            // The player sits below every foe, and the foes aim at it.
            new GameObject("Player") { tag = "Player" }.transform.position = new Vector3(0, -9);
            // Sparks live 0.5 s, so none remain by the end of the run.
            var spark = Host.Prefab(new GameObject("spark", typeof(Bullet)));
            spark.GetComponent<Bullet>().lifeTime = .5f;
            var shot = Shot("Bullet", true, spark);
            foreach (var x in new[] { 0f, 6, 12 }) foes.Add(Foe(x, -1, shot)); // the last one off screen
            // The rock lies on the line from the foe at (0, -1) down to the player at (0, -9), so
            // that foe's shots hit it and spawn the two sparks.
            new GameObject("rock", typeof(BoxCollider2D)).transform.position = new Vector3(0, -3);
        });
        var seen = new HashSet<Object>();
        Host.RunUntil(() =>
        {
            // Shots and sparks are destroyed before the run ends, so every one seen on any frame
            // is gathered; the set ignores repeats.
            seen.UnionWith(Object.FindObjectsOfType(typeof(Bullet1)).Concat(Object.FindObjectsOfType(typeof(Bullet))));
            return Time.time > 2.1f;
        });
        // The foe at (6, -1) aims along (-6, -8): 180 - atan(6 / 8) = 180 - 36.87 = 143.13
        // degrees. The foe straight above the player aims at 180.
        Assert.Equal(180, foes[0].luncher.localEulerAngles.z, .01);
        Assert.Equal(143.13, foes[1].luncher.localEulerAngles.z, .01);
        var shots = seen.OfType<Bullet1>().ToList();
        Assert.Equal(4, shots.Count); // a burst of two from each enemy on screen
        // changeSpeedOnLevelIndex is set on the shot, and in Day2 its speed is expected to be 12.
        Assert.All(shots, b => Assert.Equal(12, b.speed, .001));
        Assert.Equal(2, seen.OfType<Bullet>().Count()); // sparks of the two shots that hit the rock
        Assert.Empty(Object.FindObjectsOfType(typeof(Bullet1))); // the others culled off screen
        Assert.Empty(Object.FindObjectsOfType(typeof(Bullet))); // sparks gone after their lifetime
    }

    [Fact]
    public void J32_ADynamiteBlastStrikesTargetsAndThePlayerByDistanceAndVibrates()
    {
        HealthBar rock = null, mine = null, far = null, edge = null;
        PlayerPrefs.SetString("Vibration", "on"); // as the settings square writes it
        Load("Day1", () =>
        {
            var cam = Scenes.Camera("Day1_Camera");
            var alert = Put(cam.transform, "onAlert", typeof(SpriteRenderer), typeof(Animation), typeof(Alerting));
            alert.animation.clip = Scenes.Clip("alert", 1);
            // Speed 0 keeps the ship at the origin, 1 unit from the dynamite, like the mine.
            Ship(0);
            var dyn = new GameObject("dynamite", typeof(AudioSource), typeof(SpriteRenderer));
            dyn.transform.position = new Vector3(1, 0);
            var d = dyn.AddComponent<Dynamite>();
            // A zero timer makes the blast go off as soon as StartTimer is sent.
            d.timer = 0;
            d.text_timer = Put(dyn.transform, "t", typeof(Text));
            var blast = Put(dyn.transform, "DestructOthers", typeof(BoxCollider2D), typeof(Animation));
            blast.collider2D.isTrigger = true;
            var clip = Scenes.Clip("blast", .5f, "FinishGettingTargets");
            // The curve enables the trigger collider from the start of the 0.5 s blast clip, and
            // the clip ends with a FinishGettingTargets event.
            clip.SetCurve("", typeof(BoxCollider2D), "m_Enabled", new AnimationCurve(new Keyframe(0, 1)));
            blast.animation.clip = clip;
            blast.gameObject.AddComponent<DestructOthers>().impactOnPlayer = true;
            rock = Target(2, 0, 100, true);
            mine = Target(1, -1, 10, false);
            far = Target(8, 0, 100, false);
            edge = Target(3.5f, 2, 100, false); // in the trigger, past half the radius
        });
        // Three frames run before the timer starts.
        Host.Frames(3);
        Find<Dynamite>().SendMessage("StartTimer"); // as the tool that placed it does
        Host.Run(1);
        Assert.Equal(40, rock.health); // 1 unit away: (2.5 - 1) * 40 = 60
        // The mine is also 1 unit away and takes the same 60: 10 - 60 = -50.
        Assert.Equal(-50, mine.health);
        // far is 7 units away, and edge is expected to be untouched even though it lies inside the
        // trigger.
        Assert.Equal(100, far.health);
        Assert.Equal(100, edge.health);
        // The ship at the origin is 1 unit away as well: 100 - 60 = 40. With Vibration on, the
        // blast counts one vibration.
        Assert.Equal(40, ship.GetComponent<Player_Ship_UI>().health);
        Assert.Equal(1, Host.Device.Vibrations);
    }

    [Fact]
    public void J33_CameraFollowsWithinLimitsZoomsOutWhileAToolIsDraggedAndPinsItsChildren()
    {
        GameObject cam = null, tool = null, pin = null, bg = null, joy = null;
        Load("Day1", () =>
        {
            cam = Scenes.Camera("Day1_Camera");
            cam.AddComponent<Drag>();
            var f = cam.AddComponent<Camera_FollowTarget>();
            // The player at x 4 is past maxXLimit, so the camera is expected to stop at x 1.
            f.minXLimit = -1; f.maxXLimit = 1; f.maxYLimit = 3;
            var p = new GameObject("Player") { tag = "Player" };
            p.transform.position = new Vector3(4, 1);
            // The tool carries Dragable and Tools_Cam, which is expected to zoom the camera out
            // while the tool is dragged.
            tool = new GameObject("tool", typeof(BoxCollider2D), typeof(Dragable), typeof(Tools_Cam));
            tool.transform.position = new Vector3(1, 1);
            tool.GetComponent<Tools_Cam>().maxSize = 6;
            tool.GetComponent<Tools_Cam>().inc_size = .1f;
            // pin, bg and joy check three camera-related scripts: an object pinned to the screen,
            // a background following the player on x, and a joystick reparented under the camera.
            pin = new GameObject("pin", typeof(ScreenLimitation));
            bg = new GameObject("bg", typeof(CameraFollow));
            bg.GetComponent<CameraFollow>().target = p.transform;
            joy = new GameObject("joy", typeof(JoyStick_ChildOfCamera));
        });
        Host.Run(1.5f);
        // x is clamped to 1, y follows the player at 1, and z is -35.
        Assert.Equal(new Vector3(1, 1, -35), cam.transform.position);
        Assert.Equal(new Vector3(1, 5.5f, 0), pin.transform.position);
        Assert.Equal(4, bg.transform.position.x, .01);
        Assert.Equal(cam.transform, joy.transform.parent);

        // The drag starts on the tool, moves 1.5 units right and is held 15 frames, while the size
        // is expected to rise from 5 to maxSize 6 by inc_size 0.1; after release it returns to 5
        // within 0.5 s.
        Host.MouseDown(Host.ScreenPoint(tool.transform.position));
        Host.Frames(2);
        Host.MoveMouse(Host.ScreenPoint(tool.transform.position + new Vector3(1.5f, 0)));
        Host.Frames(15);
        Assert.Equal(6, Camera.main.orthographicSize, .001);
        Host.MouseUp(Host.ScreenPoint(tool.transform.position));
        Host.Run(.5f);
        Assert.Equal(5, Camera.main.orthographicSize, .001);
    }

    [Fact]
    public void J34_LevelBarShowsHeightAndTimeAndEndsTheLevelOncePastTheEnd()
    {
        // Day(6) puts the end of the level at height 6.
        Load("Day1", () => Day(6));
        Host.Run(1.5f);
        float y = ship.transform.position.y;
        // The cursor runs from pos1 at x -5 to pos2 at x 5 over 6 units of height, 10 / 6 per
        // unit, so y = 3 gives 3 / 0.6 - 5 = 0.
        Assert.Equal(y / .6f - 5, bar.cursor.localPosition.x, .001);
        // secondMetraj is end * 100, so the text shows the height times 100 with two decimals; a
        // height of 1.35 shows as "135.00 m".
        Assert.Equal((y * 100).ToString("f2") + " m", Txt(bar.metraj_text));
        Assert.Equal("00:01", Txt(bar.timer));
        // The ship drifts up at 3 units a second (0.3 x speed 10), so it passes 6 during the next
        // 3 s and is expected to stop just past it.
        Host.Run(3);
        y = ship.transform.position.y;
        Assert.InRange(y, 6, 6.1f); // stopped just past the end
        Assert.Equal("00:04", Txt(bar.timer));
        // Past the end, the camera uses minXLimit_OnEndLevel 2.
        Assert.Equal(2, Camera.main.transform.position.x, .001); // end-of-level limits
    }

    [Fact]
    public void J35_ACheckpointSavesThePlayerAndALevelStartRestoresItOrAfterGameOverResetsIt()
    {
        Load("Day1", () =>
        {
            // Day(100) puts the end out of reach, so only the checkpoint matters.
            Day(100);
            // The checkpoint's name, @MM@ prefix included, forms the keys Day1_Mission_@MM@cp and
            // Day1_@MM@cp asserted below.
            var p = new GameObject("@MM@cp", typeof(SetPoint));
            p.transform.position = new Vector3(1, 7);
            p.GetComponent<SetPoint>().inMissionForDay = true;
            // The Recorder's got list is checked at the end for a single OnResetPoint.
            Put(Camera.main.transform, "nested", typeof(Recorder));
        });
        Host.Run(1.5f);
        // The mission key is saved as "false" at level start.
        Assert.Equal("false", PlayerPrefs.GetString("Day1_Mission_@MM@cp"));
        // The point is expected to be destroyed once the ship reaches it. Drifting at 3 units a
        // second from 0, the ship reaches y 7 after about 2.3 s, so Day1_Time is saved as 2.
        Assert.True(Host.RunUntil(() => !Find<SetPoint>()));
        Assert.True(Camera.main.transform.Find("setPoint").animation.isPlaying);
        Assert.True(GameObject.FindWithTag("MissionComplete").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("true", PlayerPrefs.GetString("Day1_Mission_@MM@cp"));
        Assert.Equal(1, PlayerPrefs.GetInt("Day1_@MM@cp"));
        Assert.Equal("1#7", PlayerPrefs.GetString("Day1_PlayerPosition"));
        Assert.Equal(2, PlayerPrefs.GetInt("Day1_Time"));
        // Bullet count 90, health 100 and fuel a little below 1 are the ship's values at that
        // moment.
        Assert.Equal(90, PlayerPrefs.GetInt("Day1_bulletCount"));
        Assert.Equal(100, PlayerPrefs.GetFloat("Day1_health"));
        float fuel = PlayerPrefs.GetFloat("Day1_fuel");
        Assert.InRange(fuel, .9f, .98f);

        // Reloading without game over is expected to put the ship back at the saved point, with
        // its saved fuel and time.
        Host.Load("Day1");
        Host.Step();
        Assert.Equal(1, ship.transform.position.x);
        Assert.InRange(ship.transform.position.y, 7, 7.2f);
        Assert.Equal(fuel, ship.GetComponent<Player_Ship_UI>().fuel, .01);
        Assert.Equal("00:02", Txt(bar.timer));

        // With GameOver set, a load is expected to reset position, timer, fuel and mission, store
        // -1 as the bullet count, mark Day1_GameOver, and send OnResetPoint once.
        PlayerPrefs.SetString("GameOver", "true");
        Host.Load("Day1");
        Host.Step();
        Assert.InRange(ship.transform.position.y, 0, .2f);
        Assert.Equal("00:00", Txt(bar.timer));
        Assert.Equal(1, ship.GetComponent<Player_Ship_UI>().fuel, .01);
        Assert.Equal("false", PlayerPrefs.GetString("Day1_Mission_@MM@cp"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Day1_bulletCount"));
        Assert.Equal("true", PlayerPrefs.GetString("Day1_GameOver"));
        Assert.Single(Find<Recorder>().got, "OnResetPoint");
    }

    [Fact]
    public void J36_KillsAfterTheEndCompleteTheMissionWhichPauseMarksAndWinCounts()
    {
        Transform lines = null;
        Load("Day1", () =>
        {
            // Day(3) ends the level at height 3, which the ship passes in about 1 s.
            Day(3);
            var pz = Put(Camera.main.transform, "pause");
            var ms = pz.gameObject.AddComponent<Missions>();
            // Only EndLevel is completed in this test, so the second mission's line stays off.
            ms.missionsName = new[] { "EndLevel", "x" };
            lines = ms.lines = Put(pz, "lines");
            Put(lines, "1", typeof(Image)).GetComponent<Image>().enabled = false;
            Put(lines, "2", typeof(Image)).GetComponent<Image>().enabled = false;
            // The inner pause popup starts closed with no fade, so Escape opens it at once.
            var pp = Put(pz, "pause", typeof(PopUp));
            pp.GetComponent<PopUp>().fadeOn = false;
            pp.gameObject.SetActive(false);
            // Both foes sit on x 0 above the ship with health 5; EndLevel_boss is at 7, past the
            // level end at 3.
            Foe("enemy1", 5);
            Foe("EndLevel_boss", 7);
            // The level is expected to end after two kills, and the boss kill past the end
            // completes the EndLevel mission.
            ship.GetComponent<Player_Ship>().maxEnemyToEndLevel = 2;
        });
        Host.Run(1.5f);
        // Pressing the shared weapon joystick keeps the ship firing.
        Pointer.Down(ship.GetComponent<Player_Ship_Weapons>().bulletJoy.gameObject, Vector2.zero);
        Assert.True(Host.RunUntil(() => PlayerPrefs.GetString("Day1_Mission_@MM@EndLevel") == "true"));

        Escape();
        Assert.True(Camera.main.transform.Find("pause/pause").gameObject.activeSelf);
        Assert.True(lines.Find("1").GetComponent<Image>().enabled);
        Assert.False(lines.Find("2").GetComponent<Image>().enabled);
        Escape();
        // Closing pause restores normal time.
        Assert.Equal(1, Time.timeScale);

        Assert.True(Host.RunUntil(() => win.gameObject.activeInHierarchy));
        Assert.True(Host.RunUntil(() => PlayerPrefs.HasKey("Day1_Medal")));
        Assert.Equal(2, PlayerPrefs.GetInt("Day1_Medal")); // one mission left undone costs a medal
    }

    [Fact]
    public void J37_WinScoresTimeHealthMedalsAndLossesShowsTheMedalsAndSavesTheResult()
    {
        // Two earlier losses, each worth -200 in the score below.
        PlayerPrefs.SetInt("Day1_LoseCount", 2);
        Load("Day1", () => { Day(100); Put(Camera.main.transform, "nested", typeof(Recorder)); });
        Host.Run(1.5f);
        // Activating the win panel starts the board.
        Camera.main.transform.Find("win").gameObject.SetActive(true);
        var medal3 = win.medals.Find("3").animation;
        // Medals are expected to animate one after another through each clip's NextMedal event, so
        // waiting for medal 3 waits for all of them.
        Assert.True(Host.RunUntil(() => medal3.isPlaying));
        // 100 - 1 s left + health 100 + 3 medals x 500 - 2 losses x 200
        Assert.Equal(1299, EncryptedPlayerPrefs.GetInt("Day1_score", 0));
        Assert.Equal(1299, Shown(win.score));
        Assert.Equal(3, PlayerPrefs.GetInt("Day1_Medal"));
        // Only 1 s of the 100 s level was used, so the best time is 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Day1_BestTime"));
        Assert.Equal("Night2", PlayerPrefs.GetString("LevelToPlay"));
        Assert.Single(Find<Recorder>().got, "OnWinLevel");
    }

    // ---- scene data ----

    static Transform Put(Transform parent, string name, params Type[] components) => Scenes.Add(name, parent, components).transform;
    static string Txt(Transform t) => t.GetComponent<Text>().text;
    /// <summary>
    /// Digit children are least significant first, so they are reversed before joining the sprite
    /// names: children 9, 9, 2, 1 read as 1299. This needs Num's sprites named "0" to "9".
    /// </summary>
    static int Shown(Transform t) =>
        int.Parse(string.Concat(t.Cast<Transform>().Reverse().Select(c => c.GetComponent<SpriteRenderer>().sprite.name)));

    /// <summary>
    /// The same one-frame press and one-frame release as the Escape in the settings tests.
    /// </summary>
    static void Escape()
    {
        Host.Press(KeyCode.Escape);
        Host.Step();
        Host.Release(KeyCode.Escape);
        Host.Step();
    }

    /// <summary>A PrintNumbers with its digit children and sprites named "0".."9".</summary>
    static Transform Num(string name, Transform parent, int digits)
    {
        // Digit children are named by index, "0" up to digits - 1.
        var t = Put(parent, name);
        for (int i = 0; i < digits; i++) Put(t, "" + i, typeof(SpriteRenderer));
        t.gameObject.AddComponent<PrintNumbers>().numbers = Enumerable.Range(0, 10).Select(i => Resources.Load<Sprite>("" + i)).ToArray();
        return t;
    }

    static GameObject Shot(string name, bool enemy, GameObject spark)
    {
        // As a trigger, the shot does not collide physically but still reports what it touches.
        var b = new GameObject(name, typeof(SpriteRenderer), typeof(BoxCollider2D));
        b.collider2D.isTrigger = true;
        var s = b.AddComponent<Bullet1>();
        s.enemy = enemy;
        s.changeSpeedOnLevelIndex = true;
        s.particle_OnDestroy = spark;
        // Returned as a prefab for the weapons to create shots from.
        return Host.Prefab(b);
    }

    static Enemy_Weapon Foe(float x, float y, GameObject shot)
    {
        var e = new GameObject("enemy");
        e.transform.position = new Vector3(x, y);
        // J31 reads the luncher's rotation to check aiming.
        Put(Put(e.transform, "luncher"), "shootPosition");
        var w = e.AddComponent<Enemy_Weapon>();
        w.bullet = shot;
        w.distanceToShoot = 20;
        // Each min and max pair is set equal, so the enemy's timing has no spread.
        w.minSec_shoot = w.maxSec_shoot = 1;
        w.onStart_minSec_shoot = w.onStart_maxSec_shoot = .5f;
        w.minShootTime = w.maxShootTime = 2;
        w.minDelayBetweenShoots = w.maxDelayBetweenShoots = .2f;
        return w;
    }

    static void Foe(string name, float y)
    {
        // Tagged "enemy" with 5 health, so the player's shots can kill it.
        var e = new GameObject(name, typeof(BoxCollider2D), typeof(HealthBar), typeof(Enemy), typeof(Enemy_Trigger)) { tag = "enemy" };
        e.transform.position = new Vector3(0, y);
        e.GetComponent<HealthBar>().health = 5;
    }

    static HealthBar Target(float x, float y, float health, bool byDynamite)
    {
        // impactByDynamite is set per target, and J32 sets it only for the rock.
        var t = new GameObject("target", typeof(BoxCollider2D)).AddComponent<HealthBar>();
        t.transform.position = new Vector3(x, y);
        t.health = health;
        t.impactByDynamite = byDynamite;
        return t;
    }

    static EasyJoystick Joy(Transform parent)
    {
        // A joystick object with a stick child and a fresh AlphaControll, also carrying
        // JoyStick_ChildOfCamera.
        var j = Scenes.Add("joy", parent, typeof(RectTransform), typeof(CanvasGroup), typeof(JoyStick_ChildOfCamera)).AddComponent<EasyJoystick>();
        j.stick = (RectTransform)Put(j.transform, "stick", typeof(RectTransform));
        j.colorAlpha = new AlphaControll();
        return j;
    }

    /// <summary>The player ship with its sibling scripts; it drifts up at 0.3 x speed without input.</summary>
    static void Ship(float speed = 10)
    {
        ship = new GameObject("Player", typeof(AudioSource)) { tag = "Player" };
        var t = ship.transform;
        ship.AddComponent<Player_Ship>().model = Put(t, "model");
        var m = ship.AddComponent<Player_Ship_Moving>();
        m.moveJoy = Joy(t);
        m.speed = speed;
        var u = ship.AddComponent<Player_Ship_UI>();
        var ui = Put(t, "UI");
        u.fuel_Bar = Put(ui, "fuel", typeof(Image), typeof(AudioSource));
        u.health_bar = Put(ui, "health", typeof(Image));
        u.score_text = Num("score", ui, 4);
        u.smoke = Put(t, "smoke");
        u.shield = Put(t, "shield");
        u.shield.gameObject.SetActive(false);
        var w = ship.AddComponent<Player_Ship_Weapons>();
        w.bomb_bar = Put(t, "bombs", typeof(SpriteRenderer));
        // Three empty sprite slots for the bomb bar.
        w.bombBars = new Sprite[3];
        // One Text serves all three counters, and one Image serves both loading bars.
        w.bulletCount_ui = w.bomb_bar_font = w.specialWeapon_font = Put(ui, "count", typeof(Text));
        w.bomb_loading = w.specialWeapon_loading = Put(ui, "loading", typeof(Image));
        w.luncher = w.middleShootPosition = Put(t, "luncher");
        w.bomb_count = w.specialWeaponIndex = 0;
        // The same joystick fires bullets, bombs and the special weapon; J36 presses it to shoot.
        w.bulletJoy = w.bombJoy = w.specialWeaponJoy = Joy(t);
        // Player shots are not enemy shots and spawn no spark.
        w.bullet = Shot("player_bullet_9", false, null);
        w.particle_luncher1 = Host.Prefab(new GameObject("flash"));
    }

    static GameObject Banner(string name, Transform parent, string endEvent)
    {
        // Each banner plays a 0.5 s clip named after it, with an optional event at its end, and
        // starts hidden.
        var b = Scenes.Add(name, parent, typeof(Animation));
        b.animation.clip = Scenes.Clip(name, .5f, endEvent);
        b.SetActive(false);
        return b;
    }

    /// <summary>A Day level: camera (follow, banners, level bar, win panel), mission banner and ship.</summary>
    static void Day(float end)
    {
        var c = Scenes.Camera("Day_Camera").transform;
        var f = c.gameObject.AddComponent<Camera_FollowTarget>();
        // The end-of-level limits, 2 to 3, replace -1 to 1 once the ship passes the end, which J34
        // sees as camera x 2.
        f.minXLimit = -1; f.maxXLimit = 1; f.minXLimit_OnEndLevel = 2; f.maxXLimit_OnEndLevel = 3;
        f.minYLimit = -99; f.maxYLimit = 99;
        Banner("setPoint", c, null);
        // J35 finds the banner's parent by the MissionComplete tag.
        Banner("banner", new GameObject("missionComplete") { tag = "MissionComplete" }.transform, "EndAnimation").AddComponent<MissionComplete>();
        Ship();

        var b = Put(c, "bar");
        // pos1 and pos2 are the cursor's two ends, 10 units apart.
        Put(b, "pos1").localPosition = new Vector3(-5, 0);
        Put(b, "pos2").localPosition = new Vector3(5, 0);
        bar = b.gameObject.AddComponent<InGamePlay_LevelBar>();
        // The bar ends at height end and shows end * 100 metres; the level lasts 100 s.
        bar.player_secondPos = end;
        bar.secondMetraj = end * 100;
        bar.time = 100;
        bar.cursor = Put(b, "cursor");
        bar.metraj_text = Put(b, "m", typeof(Text));
        bar.timer = Put(b, "timer", typeof(Text));

        var panel = Put(c, "win", typeof(PopUp));
        panel.gameObject.SetActive(false);
        win = Put(panel, "board").gameObject.AddComponent<Win>();
        win.score = Num("score", win.transform, 4);
        // All four time fields share one two-digit number.
        win.time_sec = win.time_min = win.bestTime_sec = win.bestTime_min = Num("time", win.transform, 2);
        win.metrLine = b;
        win.medals = Put(win.transform, "medals");
        // Medals 1 to 3, each with a 0.3 s clip whose NextMedal event leads on to the next medal.
        for (int i = 1; i < 4; i++)
            Put(win.medals, "" + i, typeof(Animation), typeof(AnimationSpeed), typeof(Medal)).animation.clip = Scenes.Clip("medal", .3f, "NextMedal");
    }
}
