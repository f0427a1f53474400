// The start: the host's part that Unity's player would play. It builds the scene, runs frames and
// turns typed commands, one a line, into what a player does.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

int width = 640, height = 960;
string prefs = "playerprefs.txt";
// Arguments are read in pairs, and a last unpaired one is ignored. "--screen 480x800" gives width
// 480 and height 800, while a value with no "x" or a non-number throws.
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--screen")
    {
        string[] wh = args[i + 1].Split('x');
        width = int.Parse(wh[0]);
        height = int.Parse(wh[1]);
    }
    else if (args[i] == "--prefs") prefs = args[i + 1];
}
// This is set before Build, whose first frame already runs every Start.
PlayerPrefs.path = prefs;
GameScene.Build(width, height);

string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    // With a limit of 4 parts, the last part keeps the rest of the line, so "send Obj Method two
    // words" passes "two words" as one argument.
    string[] p = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
    if (p.Length == 0) continue;
    switch (p[0])
    {
        case "quit": return;
        case "wait" when p.Length > 1:
            // Invariant culture makes "0.5" parse the same in every locale, and Run turns it into
            // whole frames.
            Engine.Run(float.Parse(p[1], CultureInfo.InvariantCulture));
            break;
        case "click" when p.Length > 1:
            var found = Engine.FindAll(p[1]);
            // The number picks among the active objects of that name in creation order, and 0 is
            // the default.
            int n = p.Length > 2 ? int.Parse(p[2]) : 0;
            if (n < found.Count) found[n].SendMessage("OnClick");
            else Console.WriteLine("no active object " + p[1] + " " + n);
            break;
        case "send" when p.Length > 2:
            GameObject target = GameObject.Find(p[1]);
            if (target != null) target.SendMessage(p[2], p.Length > 3 ? p[3] : null);
            else Console.WriteLine("no active object " + p[1]);
            break;
        // A name that is not a KeyCode fails the guard and falls through to "unknown command".
        case "key" when p.Length > 1 && Enum.TryParse(p[1], out KeyCode key):
            // The release is seen only during the next frame that runs, for example under "wait".
            Engine.ReleaseKey(key);
            break;
        case "pause":
        case "resume":
            Engine.Pause(p[0] == "pause");
            break;
        case "show":
            foreach (GameObject root in Engine.Roots) Show(root.transform, "");
            Console.WriteLine("PlayerPrefs:");
            if (File.Exists(prefs)) Console.WriteLine(File.ReadAllText(prefs).TrimEnd());
            break;
        default:
            Console.WriteLine("unknown command: " + line);
            break;
    }
}

// Each active object's path and local position, with its widgets and panels.
static void Show(Transform t, string parentPath)
{
    // An inactive object hides its whole subtree.
    if (!t.gameObject.activeSelf) return;
    string path = parentPath + "/" + t.name, text = path + " " + t.localPosition;
    foreach (UIWidget w in t.GetComponents<UIWidget>())
    {
        if (w is UISprite s) text += " sprite " + s.spriteName + " fill " + s.fillAmount.ToString("0.##");
        if (w is UILabel l) text += " label \"" + l.text + "\"";
        text += " alpha " + w.alpha.ToString("0.##");
    }
    foreach (UIPanel panel in t.GetComponents<UIPanel>()) text += " clip " + panel.clipRange;
    Console.WriteLine(text);
    for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), path);
}
