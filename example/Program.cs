/*
 * Drives the game from text commands. It loads prefs from a file, starts the scenes, then reads
 * standard input line by line, echoing each command and printing its result. Run sends each
 * command to Command and appends any errors Engine recorded while it ran. Command steps frames,
 * sends messages, sets widgets, presses keys, activates objects and loads scenes. Show and
 * Describe print an object tree with the values of its components. Prefs are written back once
 * input ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Invariant culture keeps float.Parse of command arguments and every ToString("F2") in the
        // output the same on any machine locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The first command-line argument names the prefs file; without one, prefs.txt is used.
        PlayerPrefs.Load(args.Length > 0 ? args[0] : "prefs.txt");
        Scenes.Start();
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines and lines starting with # are comments in the command script and produce
            // no output.
            if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Console.WriteLine(Run(line));
        }
        // Reached only when ReadLine returns null, so prefs are saved once at end of input.
        PlayerPrefs.Save();
    }

    public static string Run(string line)
    {
        // Words are split on single spaces with empties dropped, so "call  Menu  Play" still
        // yields three words.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var errors = Engine.errors.Count;
        string result;
        try
        {
            Engine.Starts();
            result = Command(w);
        }
        catch (Exception e)
        {
            // A thrown exception becomes the command's result instead of ending the read loop, so
            // later commands still run.
            result = "error: " + e.Message;
        }
        foreach (var e in Engine.errors.Skip(errors)) result += "\nerror: " + e.GetType().Name + ": " + e.Message;
        return result;
    }

    static GameObject Get(string name)
    {
        return Engine.Find(name) ?? throw new ArgumentException("no object named " + name);
    }

    static string Command(string[] w)
    {
        switch (w[0])
        {
            case "frames":
                Engine.Frames(int.Parse(w[1]));
                return "time " + Time.time.ToString("F2") + "s";
            case "call":
                var target = Get(w[1]);
                // A target whose parent is inactive is refused before any message is sent.
                if (target.transform.parent != null && !target.transform.parent.gameObject.activeInHierarchy) return w[1] + " is in a hidden panel";
                // Only objects with a Button are checked for interactable; other targets pass
                // straight on.
                if (target.GetComponent<Button>() is Button b && (!b.interactable || !target.activeInHierarchy)) return w[1] + " is not interactable";
                while (target.transform.parent != null && !Engine.Receives(target, w[2], w.Length > 3 ? 1 : 0)) target = target.transform.parent.gameObject;
                // The fourth word, if present, is the one message argument; otherwise the message
                // is sent with null.
                target.SendMessage(w[2], w.Length > 3 ? w[3] : null);
                return "ok";
            case "set":
                var o = Get(w[1]);
                // A Slider takes the number in w[2]; anything else is treated as a Toggle that is
                // on only for the exact word "on".
                if (o.GetComponent<Slider>() is Slider s) s.value = float.Parse(w[2]);
                else o.GetComponent<Toggle>().isOn = w[2] == "on";
                return "ok";
            case "key":
                Input.Press(Enum.Parse<KeyCode>(w[1]), w[2] == "down");
                return "ok";
            case "active":
                Get(w[1]).SetActive(w[2] == "on");
                return "ok";
            case "touch":
                // Both objects must be active, or the trigger message is not sent at all.
                if (!Get(w[1]).activeInHierarchy || !Get(w[2]).activeInHierarchy) return "not on the field";
                Get(w[1]).SendMessage("OnTriggerEnter", Get(w[2]).GetComponent<Collider>());
                return "ok";
            case "load":
                Engine.LoadNow(w[1]);
                return "ok";
            case "show":
                // With a name, that one object is listed including its hidden parts; without one,
                // every root object is listed and hidden subtrees are skipped.
                var shown = string.Join("\n", (w.Length > 1 ? new[] { Get(w[1]) } : Engine.Objects.Where(g => g.transform.parent == null))
                    .SelectMany(g => Show(g, g.name, w.Length > 1)));
                // When a named object has nothing to describe, its active state is reported
                // instead, so the reply is never empty.
                return shown.Length > 0 || w.Length == 1 ? shown : w[1] + (Get(w[1]).activeInHierarchy ? ": shown" : " (hidden)");
            case "prefs":
                return string.Join("\n", PlayerPrefs.Lines);
            default:
                return "unknown command " + w[0];
        }
    }

    static IEnumerable<string> Show(GameObject g, string path, bool all)
    {
        // An inactive object ends its whole subtree here unless all is set.
        if (!g.activeInHierarchy && !all) yield break;
        var values = g.GetComponents<Component>().Select(Describe).Where(v => v != null).ToList();
        // Objects with no describable component produce no line, but their children are still
        // visited.
        if (values.Count > 0) yield return path + (g.activeInHierarchy ? "" : " (hidden)") + ": " + string.Join(", ", values);
        for (int i = 0; i < g.transform.childCount; i++)
        {
            var child = g.transform.GetChild(i).gameObject;
            foreach (var s in Show(child, path + "/" + child.name, all)) yield return s;
        }
    }

    static string Tint(string name, float r, float g, float b, float a)
    {
        var c = new Color(r, g, b, a);
        // Pure white is the untinted default and gives an empty string, so only changed colours
        // appear.
        return c == Color.white ? "" : ", " + name + " " + c;
    }

    static string Describe(Component c)
    {
        switch (c)
        {
            case Text t: return "\"" + t.text + "\"";
            case TextMeshProUGUI t: return "\"" + t.text + "\"";
            case Image i: return "fill " + i.fillAmount.ToString("F2") + (i.sprite != null ? " sprite " + i.sprite.name : "");
            case Slider s: return "value " + s.value.ToString("F2");
            case AudioSource a: return "volume " + a.volume.ToString("F2");
            case Toggle t: return t.isOn ? "on" : "off";
            // An enabled button adds nothing; only a disabled one is reported.
            case Button b: return b.interactable ? null : "disabled";
            case Animator a: return a.state == null ? null : "playing " + a.state;
            case SkeletonAnimation sa:
                var k = sa.Skeleton;
                // Track 0 is the one reported; each slot adds its own colour entry only when it
                // differs from white.
                return "skeleton at " + sa.transform.localPosition + (sa.AnimationState.tracks.TryGetValue(0, out var e) ? " playing " + e.Animation.Name + (e.Loop ? " (loop)" : "") : " no animation")
                    + Tint("colour", k.R, k.G, k.B, k.A) + string.Concat(k.Slots.Select(s => Tint(s.Name, s.R, s.G, s.B, s.A)));
            default: return null;
        }
    }
}
