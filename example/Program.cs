/*
 * Turns each command line into Player calls. Command splits the line into a verb and its
 * arguments. Act resolves the named object through Find and hands it to the action. show prints
 * every scene object in Describe's one-line form. Objects are named by their name or by the end of
 * their hierarchy path, with #N choosing among duplicates, and preferences are written once, after
 * the loop ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: registers the scenes and prefabs, loads Menu, then reads one command a line and plays
/// 1 s of frames after each. It ends at the end of its input or when the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        // One second is played before the first read, so the first command meets the Menu scene
        // after its opening frames.
        Player.Run(1);
        string line;
        while (!Player.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "")
                continue;
            Console.WriteLine("> " + line.Trim());
            Command(line.Trim());
            Player.Run(1);
        }
        PlayerPrefs.Save();
    }

    static void Command(string line)
    {
        var words = line.Split(' ');
        // Splitting on single spaces turns runs of spaces into empty words, which stay inside rest
        // and inside the names built below.
        string rest = string.Join(" ", words.Skip(1));
        // Stays true unless drag or slide lacks its numbers or the Player action reports false;
        // only then is the line echoed as ignored.
        bool done = true;
        switch (words[0])
        {
            case "tap":
                done = Act(rest, go => Player.Tap(go));
                break;
            case "drag":
                // The name is every word between the verb and the last two, so it may hold spaces:
                // drag Canvas/My Pad 10 -5 gives the name Canvas/My Pad and the vector (10, -5).
                done = words.Length >= 4 && Act(string.Join(" ", words.Skip(1).Take(words.Length - 3)),
                    go => Player.Drag(go, new Vector2(Number(words[words.Length - 2]), Number(words[words.Length - 1]))));
                break;
            case "slide":
                done = words.Length >= 3 && Act(string.Join(" ", words.Skip(1).Take(words.Length - 2)),
                    go => Player.Slide(go, Number(words[words.Length - 1])));
                break;
            case "back":
                Player.Back();
                break;
            case "focus":
                Player.LoseFocus();
                break;
            case "wait":
                Player.Run(Number(rest));
                break;
            case "show":
                foreach (var go in Player.SceneObjects())
                    Console.WriteLine(Describe(go));
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("commands: tap NAME, drag NAME X Y, slide NAME VALUE, back, focus, wait SECONDS, show, quit");
                break;
        }
        if (!done)
            Console.WriteLine("ignored: " + line);
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static bool Act(string name, Func<GameObject, bool> act)
    {
        var go = Find(name);
        if (go == null)
        {
            Console.WriteLine("no object " + name);
            // A missing object counts as handled, so only this message is printed and not ignored
            // as well.
            return true;
        }
        return act(go);
    }

    /// <summary>
    /// The object whose name or end of path is NAME; NAME#N picks the Nth match, active
    /// objects first.
    /// </summary>
    public static GameObject Find(string name)
    {
        // A #N suffix is taken only when # is not the first character and the rest parses as an
        // integer; otherwise the whole text is the name and N is 1. Pit1#2 asks for the second
        // object named Pit1.
        int n = 1, hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
            name = name.Substring(0, hash);
        else
            n = 1;
        // The leading slash keeps suffix matches on whole names: Pad/Close does not match
        // Canvas/Settings/MovePad/Close, while MovePad/Close does.
        var found = Player.SceneObjects().Where(go => go.name == name || Path(go).EndsWith("/" + name)).ToList();
        if (found.Any(go => go.activeInHierarchy))
            found = found.Where(go => go.activeInHierarchy).ToList();
        // An N past the number of matches, or below 1, gives null, which Act reports as no object.
        return n >= 1 && n <= found.Count ? found[n - 1] : null;
    }

    public static string Path(GameObject go)
    {
        var t = go.transform;
        string path = go.name;
        // Parent names are prepended while walking up, so the result runs from the root down, as
        // in Canvas/Menu/Logo.
        for (t = t.parent; t != null; t = t.parent)
            path = t.name + "/" + path;
        return path;
    }

    // Path, active or not, screen position, text, sprite, button state.
    static string Describe(GameObject go)
    {
        var p = go.transform.position;
        var parts = new List<string> { Path(go) + (go.activeInHierarchy ? "" : " (inactive)"), string.Format(CultureInfo.InvariantCulture, "@{0:0},{1:0}", p.x, p.y) };
        var text = go.GetComponent<Text>();
        if (text != null)
            parts.Add("\"" + text.text + "\"");
        var image = go.GetComponent<Image>();
        if (image != null && image.sprite != null)
            parts.Add("sprite=" + Player.PathOf(image.sprite));
        if (image != null && (image.color.a < 1 || !image.enabled))
            parts.Add(image.enabled ? string.Format(CultureInfo.InvariantCulture, "alpha={0:0.##}", image.color.a) : "hidden");
        var group = go.GetComponent<CanvasGroup>();
        if (group != null && group.alpha < 1)
            parts.Add(string.Format(CultureInfo.InvariantCulture, "alpha={0:0.##}", group.alpha));
        var button = go.GetComponent<Button>();
        if (button != null)
            parts.Add(button.IsInteractable() ? "button" : "button off");
        var slider = go.GetComponent<Slider>();
        if (slider != null)
            parts.Add(string.Format(CultureInfo.InvariantCulture, "value={0:0.##}", slider.normalizedValue));
        return string.Join("  ", parts);
    }
}
