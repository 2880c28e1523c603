using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a clean engine and ends with no error in the log.</summary>
public abstract class TestBase : System.IDisposable
{
    protected TestBase() => Host.Reset();

    public virtual void Dispose() => Assert.Empty(Host.Errors);

    /// <summary>Builds a level's scene through the host and loads it.</summary>
    protected static void Load(string level, System.Action builder)
    {
        Host.Scene(level, builder);
        Host.Load(level);
    }

    protected static T Find<T>() where T : Object => (T)Object.FindObjectsOfType(typeof(T)).FirstOrDefault();
}

/// <summary>Records the messages a scene sends to the object it sits on.</summary>
public class Recorder : MonoBehaviour
{
    public readonly List<string> got = new List<string>();
    void OnClickDown() => got.Add("OnClickDown");
    void OnClick() => got.Add("OnClick");
    void OnClickUp() => got.Add("OnClickUp");
    void Child_OnClickDown() => got.Add("Child_OnClickDown");
    void Child_OnClick() => got.Add("Child_OnClick");
    void Child_OnClickUp() => got.Add("Child_OnClickUp");
    void OnEndLevel() => got.Add("OnEndLevel");
    void OnStartLevel() => got.Add("OnStartLevel");
    void OnResetPoint() => got.Add("OnResetPoint");
    void OnWinLevel() => got.Add("OnWinLevel");
}
