// Scene data for the example and the tests: what the editor's scenes and prefabs would hold
// (objects, components, inspector values, clips and their events). The behaviour is the scripts' own.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>A clip of the given length whose end event (if any) calls the named function.</summary>
    public static AnimationClip Clip(string name, float length, string endEvent = null)
    {
        var clip = new AnimationClip { name = name, length = length };
        if (endEvent != null) clip.AddEvent(new AnimationEvent { functionName = endEvent, time = length });
        return clip;
    }

    public static GameObject Add(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>The persistent Transition prefab: board (child 0) with its opening and closing clips, cloud, loading bar and text.</summary>
    public static GameObject TransitionPrefab()
    {
        var root = new GameObject("Transition");
        var board = Add("board", root.transform, typeof(SpriteRenderer), typeof(Animation), typeof(AnimationSpeed), typeof(OnEndTransition));
        var open = Clip("Board_Open", 0.5f);
        var close = Clip("Board_Close", 0.5f, "GoToNextLevel");
        board.GetComponent<Animation>().clip = open;
        board.GetComponent<Animation>().AddClip(close, close.name);
        var cloud = Add("cloud", root.transform, typeof(Animation), typeof(AnimationSpeed));
        var loading = Add("loading", root.transform);
        var bar = Add("bar", loading.transform, typeof(Image));
        var text = Add("text", loading.transform, typeof(Text));
        loading.SetActive(false);
        var t = root.AddComponent<Transition>();
        t.board = board.transform;
        t.cloud = cloud.transform;
        t.boardAnimations = new[] { open, close };
        t.cloudAnimations = new AnimationClip[0];
        t.loading_obj = loading.transform;
        t.loading_bar = bar.transform;
        t.loading_text = text.transform;
        return Host.Prefab(root);
    }

    public static GameObject MusicPrefab() => Host.Prefab(new GameObject("Music", typeof(Music), typeof(AudioSource)));

    /// <summary>The main camera with the input, back key and fades (Fade1, Fade2) and the blur as children.</summary>
    public static GameObject Camera(string name)
    {
        var cam = new GameObject(name, typeof(Camera)) { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 0, -10);
        foreach (var fade in new[] { "Fade1", "Fade2" })
        {
            var f = Add(fade, cam.transform, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Fade));
            f.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
            f.transform.localPosition = new Vector3(0, 0, 1);
        }
        var blur = Add("Blur", cam.transform, typeof(Animation), typeof(BoxCollider2D), typeof(Blur));
        blur.GetComponent<Animation>().clip = Clip("Blur_Visible", 0.3f);
        blur.GetComponent<Animation>().AddClip(Clip("Blur_InVisible", 0.3f), "Blur_InVisible");
        blur.GetComponent<BoxCollider2D>().enabled = false;
        var click = cam.AddComponent<MouseClick>();
        click.Transition = TransitionPrefab();
        click.Music = MusicPrefab();
        cam.AddComponent<BackButton>();
        cam.AddComponent<FadeControl>();
        return cam;
    }

    /// <summary>The intro scene: the camera and the intro object that plays its clips in order.</summary>
    public static GameObject Intro(params float[] clipLengths)
    {
        Camera("Intro_Camera");
        var intro = new GameObject("Intro", typeof(Animation), typeof(BoxCollider2D));
        intro.GetComponent<BoxCollider2D>().size = new Vector2(4, 4);
        var anims = new AnimationClip[clipLengths.Length];
        for (int i = 0; i < anims.Length; i++)
        {
            anims[i] = Clip("Intro" + (i + 1), clipLengths[i], "GoToNext");
            intro.GetComponent<Animation>().AddClip(anims[i], anims[i].name);
        }
        intro.AddComponent<Manage_Intro_Animation>().anims = anims;
        return intro;
    }

    /// <summary>The main menu scene: its camera (named with "Menu", so the music starts there).</summary>
    public static GameObject MainMenu() => Camera("MainMenu_Camera");
}
