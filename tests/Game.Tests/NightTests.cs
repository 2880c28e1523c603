/*
 * Scene-level tests for the night level, covering dynamite timers, Sarband pop-ups, guides and
 * chat boxes, level chunks, ambient sounds, visual effects and the firing bench. Each test builds
 * its objects inside a Load or Host.Scene callback and keeps references in captured locals. It
 * then moves the player, sends messages or taps. It advances time with Host.Run, Host.Frames or
 * Host.Step and asserts on texts, renderers, animations and PlayerPrefs. Assertions depend on the
 * exact order and length of these steps, so changing a duration shifts every later expectation in
 * that test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NightTests : TestBase
{
    /// <summary>
    /// Receives the Lose message, so a test can count how many times the player lost by reading
    /// lost.
    /// </summary>
    public class Diver : MonoBehaviour { public int lost; void Lose() => lost++; }

    /// <summary>
    /// A null parent passes a null transform, so the object is created at the scene root.
    /// </summary>
    static GameObject Add(string name, GameObject parent, params Type[] c) => Scenes.Add(name, parent ? parent.transform : null, c);
    static T Get<T>(GameObject g) => g.GetComponent<T>();
    static string Txt(GameObject g) => g.GetComponent<Text>().text;
    static Sprite Sp(string name) => Resources.Load<Sprite>(name);
    /// <summary>
    /// Sets the world position to (0, y) and returns the same object, so creation and placement fit
    /// in one expression.
    /// </summary>
    static GameObject At(GameObject g, float y)
    {
        g.transform.position = new Vector3(0, y);
        return g;
    }
    /// <summary>
    /// Adds each named 0.3 s clip; only the first name's clip carries endEvent, and the rest get
    /// none.
    /// </summary>
    static void Clips(GameObject g, string endEvent, params string[] names)
    {
        foreach (var n in names) g.animation.AddClip(Scenes.Clip(n, 0.3f, n == names[0] ? endEvent : null), n);
    }
    /// <summary>
    /// Tagged "Player" with a 2D box collider, so components that look up or collide with the
    /// player find this diver.
    /// </summary>
    static GameObject Player(float y)
    {
        var p = Add("diver", null, typeof(BoxCollider2D), typeof(Diver));
        p.tag = "Player";
        p.transform.position = new Vector3(0, y);
        return p;
    }

    [Fact]
    public void J45_DynamiteTimersCountPauseWhilePlacingExplodeAndLoseAtZero()
    {
        // Captured by the scene callback below and read after loading, so they must be assigned
        // inside it.
        GameObject timer = null, dyn = null, dynText = null, alert = null, player = null;
        GameObject[] aims = new GameObject[2];
        Load("Night1", () =>
        {
            var cam = Scenes.Camera("Night1_Camera");
            alert = Add("onAlert", cam, typeof(SpriteRenderer), typeof(Animation), typeof(Alerting));
            alert.renderer.enabled = false;
            Add("setPoint", cam, typeof(Animation));
            player = Player(0);
            At(Add("point", null, typeof(SetPoint)), 5);
            timer = Add("timer", null, typeof(Text), typeof(AudioSource), typeof(Dynamite_Timer));
            timer.tag = "Dynamite_Timer";
            var t = Get<Dynamite_Timer>(timer);
            t.inActiveSymbol = Add("off", null, typeof(SpriteRenderer)).transform;
            t.dynamiteSymbol = Add("symbol", null, typeof(Animation)).transform;
            t.dynamiteSymbol.animation.clip = Scenes.Clip("Blink", 1);
            t.lowTime_audio = new AudioClip();
            var times = Add("times", null, typeof(Dynamite_Times));
            times.tag = "DynamiteTimes";
            // First dynamite gets 21 and second gets 2; the asserts below expect them displayed as
            // "00:20" and "00:02", one second below the stored value at start.
            Get<Dynamite_Times>(times).times = new[] { 21, 2 };
            for (int i = 0; i < 2; i++)
                aims[i] = Add("Text", Add("aim" + (i + 1), times, typeof(Dynamite_MetrLine_Timer)), typeof(Text));
            dyn = Add("dynamite", null, typeof(SpriteRenderer), typeof(AudioSource), typeof(Dynamite));
            dynText = Add("count", null, typeof(Text));
            Get<Dynamite>(dyn).text_timer = dynText.transform;
            Get<Dynamite>(dyn).particle = Host.Prefab(new GameObject("boom", typeof(ParticleSystem)));
        });
        Host.Frames(2);
        // After two frames the main timer mirrors the first aim's time.
        Assert.Equal(new[] { "00:20", "00:20", "00:02" }, new[] { Txt(timer), Txt(aims[0]), Txt(aims[1]) });
        Host.Run(1.1f);
        Assert.Equal("00:19", Txt(timer));
        Assert.True(timer.audio.isPlaying);
        // At 19 s left the low-time audio is already playing with pitch 1.05; pitch later reaches
        // 2 at the last second.
        Assert.Equal(1.05f, timer.audio.pitch, 3);
        Assert.True(Get<Dynamite_Timer>(timer).dynamiteSymbol.animation.isPlaying);

        // Placing the dynamite, as ObjectToSet_1 does: the timers pause, the dynamite counts down.
        timer.SendMessage("OnPutDynamite");
        dyn.SendMessage("StartTimer");
        // The dynamite's own count starts at 3 and reaches "0" after 3.1 s, while the main timer
        // shows "--:--" and aim1 stays frozen at "00:19".
        Assert.Equal("3", Txt(dynText));
        Host.Run(3.1f);
        Assert.Equal(new[] { "--:--", "00:19", "0" }, new[] { Txt(timer), Txt(aims[0]), Txt(dynText) });
        Assert.False(alert.renderer.enabled);
        // The alert only appears one second after the count hits zero, together with the explosion
        // particles and the hidden dynamite.
        Host.Run(1);
        Assert.True(alert.renderer.enabled);
        Assert.False(dyn.renderer.enabled);
        Assert.Equal("", Txt(dynText));
        Assert.True(Find<ParticleSystem>());
        Host.Run(2);
        // Two more seconds and the dynamite object is destroyed.
        Assert.False(dyn);

        // Passing the checkpoint starts the next dynamite's time; at zero the player loses.
        At(player, 6);
        Host.Frames(2);
        Assert.Equal(19, PlayerPrefs.GetInt("Night1_aim1"));
        Assert.Equal(new[] { "00:01", "00:01" }, new[] { Txt(timer), Txt(aims[1]) });
        Host.Run(1.1f);
        Assert.Equal(2, timer.audio.pitch);
        Assert.Equal(0, Get<Diver>(player).lost);
        // From "00:01" the timer takes about two seconds to hit zero, and only then is Lose sent
        // to the player once.
        Host.Run(1);
        Assert.Equal(1, Get<Diver>(player).lost);
        Assert.Equal("false", PlayerPrefs.GetString("Night1_dynamiteTimer"));

        // Past the last dynamite the main timer gets 0.
        Find<Dynamite_Times>().SendMessage("NextDynamite");
        Assert.Equal("00:00", Txt(timer));
    }

    [Fact]
    public void J46_SarbandTouchedShowsItsBiographyAfterASecondAndUnlocks()
    {
        GameObject s = null, pop = null, bio = null, scroll = null, player = null;
        Load("Night1", () =>
        {
            Scenes.Camera("Night1_Camera");
            // The player starts at y = -3, five units below the Sarband at y = 2, so no touch
            // happens until the player is moved onto it.
            player = Player(-3);
            new GameObject("bar") { tag = "Tools_Bar" };
            pop = Add("popUp", null, typeof(Animation), typeof(PopUp));
            var p = Get<PopUp>(pop);
            p.popUp = Scenes.Clip("In", 0.5f, "PopUp_OnEnd1");
            p.popDown = Scenes.Clip("Out", 0.5f, "DisableGameObject");
            // With this flag the pop-up's "In" clip ends with the PopUp_OnEnd1 event; "Out" ends
            // by disabling the object.
            p.sendOnPopUp_OnEnd = true;
            bio = Add("bio", pop, typeof(Image));
            scroll = Add("scroll", pop, typeof(RectTransform), typeof(SarbandScrollMoveMent));
            // Starts inactive so the test can see the Sarband open it.
            pop.SetActive(false);
            s = At(Add("Sarband3", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource), typeof(Sarband)), 2);
            s.collider2D.isTrigger = true;
            var sb = Get<Sarband>(s);
            sb.biography_Transform = bio.transform;
            sb.resourcePath = "Bio/";
            sb.popUp = pop.transform;
            sb.particle_OnStrike = Host.Prefab(new GameObject("spark", typeof(ParticleSystem)));
        });
        Host.Run(0.5f);
        // Within 0.5 s the biography image is loaded; the expected name joins resourcePath "Bio/"
        // with the 3 that ends the object's name, and the Sarband starts locked ("false").
        Assert.Equal("Bio/3", Get<Image>(bio).sprite.name);
        Assert.Equal("false", PlayerPrefs.GetString("Sarband3"));

        player.transform.position = s.transform.position;
        // 0.9 s after the touch the strike particles exist but the pop-up is still closed; it must
        // open within the next 10 s.
        Host.Run(0.9f);
        Assert.True(Find<ParticleSystem>());
        Assert.False(pop.activeSelf);
        Assert.True(Host.RunUntil(() => pop.activeSelf, 10));
        Assert.Equal("true", PlayerPrefs.GetString("Sarband3"));
        Assert.False(s.renderer.enabled);

        // The game is paused under the pop-up; its opening clip ends, then the text scrolls in real time.
        Host.Frames(120);
        Assert.Equal(0, scroll.transform.localPosition.y);
        Host.Frames(50);
        Assert.InRange(scroll.transform.localPosition.y, 0.5f, 1.2f);
    }

    [Fact]
    public void J47_GuidesStepByTapHintsShowOnceAndTheChatBoxDropsAndHides()
    {
        GameObject player = null, hintPop = null, hint = null, box = null, pop = null, guide = null, shadow = null, enemy = null;
        var clips = new[] { new AudioClip(), new AudioClip() };
        Load("Night1", () =>
        {
            var cam = Scenes.Camera("Night1_Camera");
            player = Player(0);
            // The hint pop-up is nested Guide/L1/L2 under the camera and its image is L2/L3/L4/L5,
            // a path depth the guide presumably walks.
            hintPop = Add("L2", Add("L1", Add("Guide", cam)));
            hint = Add("L5", Add("L4", Add("L3", hintPop)), typeof(Image));
            hintPop.SetActive(false);
            // The hint trigger sits at y = 10 and the player is moved to 8 below, so it fires two
            // units short of the point.
            Get<InGame_Guide1>(At(Add("hint", null, typeof(InGame_Guide1)), 10)).guideSprite = Sp("swim");
            box = Add("box", Add("chatBox", cam), typeof(SpriteRenderer), typeof(Animation), typeof(BoxCollider2D), typeof(ChatBox));
            box.tag = "ChatBox";
            Clips(box, null, "ChatBox_Down", "ChatBox_Up");
            box.SetActive(false);
            // The chat box point is at y = 20; the player later goes to (3, 20.1), just past it
            // and off-axis.
            Get<ChatBox_Point>(At(Add("talk", null, typeof(ChatBox_Point)), 20)).chatBox_text = Sp("hello");
            pop = Add("guidePopUp", null, typeof(PopUp));
            var steps = Add("steps", pop, typeof(InGame_Guide));
            guide = Add("guide", steps, typeof(SpriteRenderer), typeof(Animation), typeof(BoxCollider2D), typeof(InGame_Guide_Child));
            Clips(guide, "EndAnimation", "Guide_Invisible", "Guide_Visible");
            shadow = Add("shadow", steps, typeof(SpriteRenderer), typeof(Animation));
            Clips(shadow, null, "Blur_Visible", "Blur_InVisible");
            var g = Get<InGame_Guide>(steps);
            g.guide = guide.transform;
            g.shadow = shadow.transform;
            g.guideSprites = new[] { Sp("one"), Sp("two") };
            pop.SetActive(false);
            enemy = Add("enemy", null, typeof(AudioSource), typeof(Enemy_Speaking));
            Get<Enemy_Speaking>(enemy).audioes = clips;
        });
        Host.Frames(2);
        // One of the two clips is picked for the enemy's speech within two frames.
        Assert.Contains(enemy.audio.clip, clips);

        // A hint shows once as the diver swims by.
        At(player, 8);
        Host.Step();
        Assert.True(hintPop.activeSelf);
        Assert.Equal("swim", Get<Image>(hint).sprite.name);
        // Closing the hint by hand and stepping again must not reopen it, since a hint shows only
        // once.
        hintPop.SetActive(false);
        Host.Frames(2);
        Assert.False(hintPop.activeSelf);

        // The chat box drops when the diver passes its point, goes up after 3 s and hides after 6 s.
        player.transform.position = new Vector3(3, 20.1f);
        Host.Step();
        Assert.True(box.activeInHierarchy);
        Assert.Equal("hello", box.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(box.animation.IsPlaying("ChatBox_Down"));
        // After 3.1 s the box plays ChatBox_Up and its collider is off; three more seconds and it
        // is hidden.
        Host.Run(3.1f);
        Assert.True(box.animation.IsPlaying("ChatBox_Up"));
        Assert.False(box.collider2D.enabled);
        Host.Run(3);
        Assert.False(box.activeInHierarchy);

        // The guide pop-up shows its pages one tap at a time, then closes and resumes the game.
        pop.SetActive(true);
        Assert.Equal("one", guide.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(shadow.animation.IsPlaying("Blur_Visible"));
        // A tap disables the guide's collider until the next page is shown, about 20 frames later,
        // so a second tap during the transition does nothing.
        Host.Tap(guide.transform.position);
        Assert.False(guide.collider2D.enabled);
        Host.Frames(20);
        Assert.Equal("two", guide.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(guide.collider2D.enabled);
        Host.Tap(guide.transform.position);
        // Tapping the last of the two pages closes the pop-up and time scale is back to 1.
        Assert.False(pop.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void J48_LevelChunkShowsItsChildrenNearThePlayerAndGoesOncePassed()
    {
        GameObject player = null, chunk = null, bg = null;
        // The same builder is used for both scenes so the chunk and its "sea" background are
        // created the same way in Day and Night.
        Action build = () =>
        {
            player = Player(0);
            chunk = At(Add("chunk", null, typeof(Level_Appear)), 30);
            bg = Add("BackGround", chunk, typeof(SpriteRenderer));
            Get<SpriteRenderer>(bg).sprite = Sp("sea");
        };
        Host.Scene("Day1", build);
        Load("Night1", build);
        Host.Frames(2);
        // Loading Night1 replaces the background sprite with "Night_Sea"; in Day1 it becomes
        // "Day_Sea".
        Assert.Equal("Night_Sea", Get<SpriteRenderer>(bg).sprite.name);
        Assert.False(bg.activeSelf);
        // With the chunk at y = 30 its children are hidden at y = 0 and shown at y = 6.
        At(player, 6);
        Host.Step();
        Assert.True(bg.activeSelf);
        // At y = 56, 26 units past the chunk, it is destroyed.
        At(player, 56);
        Host.Frames(2);
        Assert.False(chunk);

        Host.Load("Day1");
        Host.Frames(2);
        Assert.Equal("Day_Sea", Get<SpriteRenderer>(bg).sprite.name);
        // In Day1 a player at y = -10 is far below the chunk, and the chunk still exists.
        At(player, -10);
        Host.Frames(2);
        Assert.True(chunk);
    }

    [Fact]
    public void J49_AmbientSoundsMoversSpriteLoopsAndCompassRun()
    {
        GameObject rnd = null, night = null, mover = null, anim = null, value = null;
        var clips = new[] { new AudioClip(), new AudioClip() };
        Host.Scene("LevelMenu", () => Scenes.Camera("LevelMenu_Camera"));
        Host.Scene("Night1", () =>
        {
            rnd = Add("waves", null, typeof(AudioSource), typeof(RandomSound));
            Get<RandomSound>(rnd).audioes = clips;
            night = Add("owl", null, typeof(AudioSource), typeof(Night_RandomSound));
            var a = night.audio;
            (a.playOnAwake, a.clip) = (false, new AudioClip { length = 0.5f });
            (Get<Night_RandomSound>(night).minSec, Get<Night_RandomSound>(night).maxSec) = (2, 2);
            mover = Add("fish", null, typeof(Transform_Position));
            mover.transform.localPosition = new Vector3(3, 0);
            var m = Get<Transform_Position>(mover);
            (m.plus_transformposition, m.mini, m.maxi, m.Loop) = (true, -2, 2, false);
            anim = Add("lamp", null, typeof(SpriteRenderer), typeof(SpriteAnimator));
            var sa = Get<SpriteAnimator>(anim);
            (sa.sp, sa.timeToPlay, sa.delayBetweenSprites, sa.delayToRepeat) = (new[] { Sp("a"), Sp("b"), Sp("c") }, 2, 0.1f, 0.5f);
            value = Add("value", null, typeof(Text));
            var compass = Add("compass", null, typeof(Compass_Direction));
            var c = Get<Compass_Direction>(compass);
            c.player = Add("diver", null).transform;
            c.aghrabe = Add("needle", null).transform;
            c.value = value.transform;
            // Compass and player share z = 300 and the needle is at 30; the test expects "90 E"
            // for this setup.
            compass.transform.eulerAngles = c.player.eulerAngles = new Vector3(0, 0, 300);
            c.aghrabe.eulerAngles = new Vector3(0, 0, 30);
        });
        Load("MainMenu", () => Scenes.MainMenu());
        Host.Frames(2);
        var music = Find<Music>();
        Application.LoadLevel("LevelMenu");
        Host.Frames(2);
        // The music object survives the move to LevelMenu as the same instance and is gone once
        // Night1 loads.
        Assert.Same(music, Find<Music>());
        Application.LoadLevel("Night1");
        Host.Frames(2);
        Assert.False(music);

        Assert.Contains(rnd.audio.clip, clips);
        Assert.Equal("90 E", Txt(value));
        float lo = 9, hi = 0;
        var sprites = "";
        var sounds = "";
        var was = false;
        // Each frame records the mover's range, appends each new sprite name, with "-" for none,
        // and logs "+" and the whole second when the owl starts and "." when it stops, up to 5 s.
        Host.RunUntil(() =>
        {
            lo = Math.Min(lo, mover.transform.localPosition.x);
            hi = Math.Max(hi, mover.transform.localPosition.x);
            var n = Get<SpriteRenderer>(anim).sprite?.name ?? "-";
            if (!sprites.EndsWith(n)) sprites += n;
            if (night.audio.isPlaying != was) sounds += (was = !was) ? "+" + (int)Time.time : ".";
            return Time.time > 5;
        });
        Assert.Equal((1f, 5f), (lo, hi));
        var stopped = mover.transform.localPosition.x; // after its two half-passes
        Host.Run(0.5f);
        Assert.Equal(stopped, mover.transform.localPosition.x);
        // EnableDelay restarts the stopped mover after the given 0.1 s, so it has moved forward by
        // 0.2 s.
        mover.SendMessage("EnableDelay", 0.1f);
        Host.Run(0.2f);
        Assert.True(mover.transform.localPosition.x > stopped);
        Assert.Equal("-abcabc", sprites);
        Assert.Equal("+2.+4.", sounds);
        var compass = Find<Compass_Direction>();
        // Turning the player from 300 to 10 should rotate the compass through 360, not back across
        // 180.
        compass.player.eulerAngles = new Vector3(0, 0, 10);
        Host.Step();
        Assert.InRange(compass.transform.eulerAngles.z, 300, 360); // the short way, over north
    }

    [Fact]
    public void J50_EffectsTurnFlickerFaceTheCameraAndGoAway()
    {
        GameObject rot = null, fire = null, cfx = null, wfx = null, parent = null, sparks = null, lamp = null, bb = null;
        var mesh = new Mesh { vertices = new[] { Vector3.right } };
        Load("Night1", () =>
        {
            new GameObject("cam", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
            rot = Add("rot", null, typeof(CFX2_AutoRotate), typeof(CFX_InspectorHelp));
            Get<CFX2_AutoRotate>(rot).speed = new Vector3(0, 0, 90);
            fire = Add("fire", null, typeof(RotateFireBullet));
            cfx = Add("cfx", null, typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken));
            wfx = Add("wfx", null, typeof(ParticleSystem), typeof(WFX_AutoDestructShuriken));
            Get<WFX_AutoDestructShuriken>(wfx).OnlyDeactivate = true;
            // Both effects last 1.2 s; at 1.1 s both are present, and 0.5 s later the CFX one is
            // destroyed while the WFX one, with OnlyDeactivate, is only deactivated.
            cfx.particleSystem.duration = wfx.particleSystem.duration = 1.2f;
            parent = Add("parent", null, typeof(CFX_AutodestructWhenNoChildren));
            Add("smoke", parent, typeof(WFX_Demo_DeleteAfterDelay));
            sparks = Add("sparks", Add("fix", null, typeof(CFX_ShurikenThreadFix)), typeof(ParticleSystem));
            (sparks.particleSystem.loop, sparks.particleSystem.playOnAwake) = (true, false);
            lamp = Add("lamp", null, typeof(Light), typeof(WFX_LightFlicker));
            bb = Add("bb", null, typeof(ParticleSystemRenderer), typeof(WFX_ParticleMeshBillboard));
            bb.transform.eulerAngles = new Vector3(0, 0, 90);
            Get<ParticleSystemRenderer>(bb).mesh = mesh;
        });
        Assert.False(sparks.particleSystem.enableEmission);
        int flips = 0;
        bool on = true;
        Host.RunUntil(() =>
        {
            // Counts each change of the light's enabled state; 15 to 20 changes in 1.1 s are
            // expected.
            if (lamp.light.enabled != on) (on, flips) = (!on, flips + 1);
            return Time.time > 1.1f;
        });
        Assert.True(sparks.particleSystem.IsAlive());
        Assert.InRange(flips, 15, 20);
        // Rotation is 90 degrees per second, so z equals 90 times elapsed time; the fire bullet
        // turns the other way at 30 degrees per second.
        Assert.Equal(90 * Time.time, rot.transform.eulerAngles.z, 1);
        Assert.Equal(360 - 30 * Time.time, fire.transform.eulerAngles.z, 1);
        // The renderer's mesh is a rotated copy whose vertex points down, while the original mesh
        // keeps Vector3.right.
        Assert.True(Get<ParticleSystemRenderer>(bb).mesh.vertices[0] == -Vector3.up && mesh.vertices[0] == Vector3.right);
        // The parent's only child deletes itself, so the parent, left without children, is
        // destroyed by 1.1 s.
        Assert.False(parent);
        Assert.True(cfx && wfx.activeSelf);
        Host.Run(0.5f);
        Assert.False(cfx);
        Assert.True(wfx && !wfx.activeSelf);
    }

    [Fact]
    public void J51_SpaceCyclesSixFiringModesWithTheirCooldowns()
    {
        Load("Night1", () =>
        {
            var bench = Add("bench", null, typeof(Test_Bullet)).GetComponent<Test_Bullet>();
            bench.bullet = Host.Prefab(new GameObject("b"));
            bench.middleLuncher = Add("m", bench.gameObject).transform;
            (bench.rightLuncher = Add("r", bench.gameObject).transform).position = Vector3.right;
            (bench.leftLuncher = Add("l", bench.gameObject).transform).position = -Vector3.right;
        });
        // Presses Space taps + 1 times, releasing between presses, holds the last press 0.9 s,
        // waits 0.6 s, then destroys the spawned bullets and returns their x positions.
        string Fire(int taps)
        {
            for (int i = 0; i <= taps; i++) { Host.Press(KeyCode.Space); Host.Step(); if (i < taps) { Host.Release(KeyCode.Space); Host.Step(); } }
            Host.Run(0.9f);
            Host.Release(KeyCode.Space);
            Host.Run(0.6f);
            var shots = GameObject.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(o => o.name == "b(Clone)").ToList();
            shots.ForEach(GameObject.Destroy);
            return string.Join(",", shots.Select(o => o.transform.position.x));
        }
        // Presses so far: 1, 3, 4, 7; with six modes the seventh press wraps to the first mode, so
        // the last call matches the first "0,0".
        Assert.Equal("0,0", Fire(0));
        Assert.Equal("0,0,0,0", Fire(1));
        // The fourth mode fires from the side launchers at x = 1 and x = -1, alternating.
        Assert.Equal("1,-1,1,-1", Fire(0));
        Assert.Equal("0,0", Fire(2));
    }
}
