// The start: the host's part only. It registers the intro and MainMenu scenes, loads the intro,
// taps it once during its first clip, and runs until MainMenu has loaded, printing each level it
// loads and the loading text it sees.
using System;
using UnityEngine;
using UnityEngine.UI;

Host.Scene("Intro", () => Scenes.Intro(2, 2, 2));
Host.Scene("MainMenu", () => Scenes.MainMenu());
Host.Load("Intro");

string level = null, loadingText = null;
void Report()
{
    foreach (Transition t in UnityEngine.Object.FindObjectsOfType(typeof(Transition)))
    {
        string text = t.loading_text.GetComponent<Text>().text;
        if (text != loadingText && text.Length > 0) Console.WriteLine("loading: " + (loadingText = text));
    }
    if (Application.loadedLevelName != level) Console.WriteLine("level: " + (level = Application.loadedLevelName));
}

Report();
Host.Run(0.5f);
Host.Tap(Vector3.zero);
Console.WriteLine("tapped the intro at " + Time.time.ToString("0.00") + " s");
bool done = Host.RunUntil(() => { Report(); return Application.loadedLevelName == "MainMenu"; }, 5000);
Host.Frames(2);
Report();
foreach (var line in Host.Errors) Console.WriteLine(line);
Console.WriteLine(done ? "MainMenu loaded after " + Time.time.ToString("0.00") + " s" : "MainMenu did not load");
return done ? 0 : 1;
