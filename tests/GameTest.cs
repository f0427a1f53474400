using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on empty PlayerPrefs; Start builds the example's scene and runs its first frame.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        Application.platform = RuntimePlatform.Android;
        StartApp.showSplashFlg = false;
    }

    public void Dispose() => File.Delete(PlayerPrefs.path);

    protected static void Start(int width = 640, int height = 960) => GameScene.Build(width, height);
    protected static void Run(float seconds) => Engine.Run(seconds);
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static void Send(string name, string method) => Find(name).SendMessage(method);
    protected static List<Human_Obj> Humans => Engine.FindAll("Human(Clone)").Select(h => h.GetComponent<Human_Obj>()).ToList();
    protected static bool Printed(string text) => Engine.Printed.Any(l => l.Contains(text));
    protected static string SavedTime(double secondsAgo) => DateTime.Now.AddSeconds(-secondsAgo).ToString();

    // A tap on the human, and on its soul once it shows; the experience update follows 1 s later.
    protected static void Collect(Human_Obj human)
    {
        human.gameObject.SendMessage("OnClick");
        Run(2);
        human.gameObject.SendMessage("OnClick");
        Run(1.1f);
    }

    // The gauge's number sprites read left to right, e.g. "4/20".
    protected static string GaugeText()
    {
        Transform gauge = Find("Gauge").transform;
        return string.Concat(Enumerable.Range(0, gauge.childCount).Select(gauge.GetChild).Where(t => t.name != "GaugeBar")
            .OrderBy(t => t.localPosition.x).Select(t => t.GetComponent<UISprite>().spriteName.Replace("no", "").Replace("slash", "/")));
    }
}
