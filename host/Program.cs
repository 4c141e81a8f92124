/*
 * The start: does Unity's part for the game's scripts. Loads the Start scene, then reads one
 * command a line from standard input and runs one frame after each (see README).
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from typed commands. Main starts the first scene and loops over input lines, and
/// Command dispatches each line. Objects are reached by path through Find, scripts are called by
/// reflection through Send and Convert, and Show prints object trees.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Sets the invariant culture before any script runs, so the default number formatting
        // (such as Show's fill values) is the same on every machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // The scene builders are registered before the first scene is started by name.
        Scenes.Register();
        Engine.Start("Start");
        Engine.Frame();
        string line;
        // The loop ends at the end of input or at a line that reads "quit" once trimmed.
        // Preferences are saved after either.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Blank lines and lines starting with '#' get no echo and no frame, so command scripts
            // can hold comments. This also guarantees Command always gets at least one word.
            if (line.Trim().Length == 0 || line.Trim().StartsWith("#")) continue;
            // The echo marks which command produced the output that follows.
            Console.WriteLine("> " + line);
            try
            {
                Command(line);
            }
            catch (Exception e)
            {
                // Any failure, such as a bad number, an unknown key name or a missing object, is
                // printed and the loop goes on with the next line.
                Console.WriteLine("error: " + e.Message);
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>Runs one typed command, then one frame (and one more after a scene loads).</summary>
    public static void Command(string line)
    {
        // Repeated spaces collapse, so "click  A" is the same as "click A". Only send can take an
        // argument containing spaces.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                // The frame run after every command is subtracted, so "wait" plus that frame adds
                // up to the given number of seconds.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture) - Engine.Step);
                break;
            case "key":
                // The key name must match a KeyCode member exactly, for example "Escape", because
                // Enum.Parse is case-sensitive here.
                Engine.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "show":
                // With a path, the object is reported as "(inactive)" when it or any parent is
                // inactive, and its tree is printed otherwise. Without a path, the roots of every
                // loaded scene are printed.
                if (words.Length > 1 && !Find(words[1]).activeInHierarchy) Console.WriteLine(words[1] + " (inactive)");
                else if (words.Length > 1) Show(Find(words[1]), 0);
                else
                    for (int i = 0; i < SceneManager.sceneCount; i++)
                    {
                        Console.WriteLine("== scene " + SceneManager.GetSceneAt(i).name);
                        foreach (var root in SceneManager.GetSceneAt(i).GetRootGameObjects()) Show(root, 0);
                    }
                // Returns before the frame step, so inspecting never advances the game.
                return;
            case "click":
                // Invokes the onClick listeners directly, without checking the button's state. An
                // object without a Button makes this throw, and Main reports the error.
                Find(words[1]).GetComponent<Button>().onClick.Invoke();
                break;
            case "press":
                // Take(1) delivers one pointer-down, to the first handler found on the object or
                // its children. If there is no handler, nothing happens.
                foreach (var handler in Find(words[1]).GetComponentsInChildren<IPointerDownHandler>().Take(1)) handler.OnPointerDown(new PointerEventData());
                break;
            case "move":
                // Shifts the world position by x and y. The z coordinate is unchanged.
                Find(words[1]).transform.position += new Vector3(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                break;
            case "send":
                // Words after the method name are joined back with single spaces into one
                // argument. With only three words, a method without parameters is looked for.
                Send(Find(words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
        // If the frame loads a scene, a second frame runs, so the new scene's scripts get a frame
        // before the next command.
        var loads = Engine.ScenesLoaded;
        Engine.Frame();
        if (Engine.ScenesLoaded != loads) Engine.Frame();
    }

    /// <summary>An object by "Root/Child/…" from a root of a loaded scene.</summary>
    public static GameObject Find(string path)
    {
        // Splits into at most two parts: the root name and the rest, which Transform.Find follows
        // as a slash path. For example, "CanvasStart/StartBtns/BtnPlay" becomes "CanvasStart" and
        // "StartBtns/BtnPlay".
        var parts = path.Split('/', 2);
        // Scenes are searched in load order, and only the first root with the name is tried in
        // each. So same-named roots resolve to the earliest scene where the path exists.
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            var root = SceneManager.GetSceneAt(i).GetRootGameObjects().FirstOrDefault(o => o.name == parts[0]);
            var found = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            if (found != null) return found.gameObject;
        }
        throw new ArgumentException("no object " + path);
    }

    /// <summary>Calls a public method of the object's scripts, as a button wired in the editor does.</summary>
    static void Send(GameObject target, string method, string arg)
    {
        // Scripts are tried in component order. The first one with a matching method is called and
        // the rest are skipped.
        foreach (var script in target.GetComponents<MonoBehaviour>())
        {
            // Only the parameter count is matched, not the type. For overloads, the first method
            // with the right count wins.
            var m = script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            // DoNotWrapExceptions lets the script's own exception message reach Main instead of a
            // TargetInvocationException.
            m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) }, null);
            return;
        }
        throw new ArgumentException("no public method " + method);
    }

    /// <summary>
    /// For a Transform parameter, the argument is read as an object path. For RewardBasedVideoAd,
    /// the text is ignored and the shared instance is passed. Strings pass as they are. Anything
    /// else goes through ChangeType, so "3" becomes an int 3 and "true" becomes a bool.
    /// </summary>
    static object Convert(string arg, Type type)
    {
        if (type == typeof(Transform)) return Find(arg).transform;
        if (type == typeof(RewardBasedVideoAd)) return RewardBasedVideoAd.Instance;
        if (type == typeof(string)) return arg;
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The object and its active children, with their text, sprite, fill and playing animation.</summary>
    static void Show(GameObject o, int depth)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!o.activeSelf) return;
        // Indents two spaces per level of depth.
        var line = new string(' ', 2 * depth) + o.name;
        foreach (var c in o.GetComponents<Component>())
        {
            if (c is Text t) line += " \"" + t.text + "\"";
            // A disabled Image prints "(image off)" instead of its sprite name. Its fill is still
            // checked on the next line.
            if (c is Image i && !i.enabled) line += " (image off)";
            else if (c is Image image && image.sprite) line += " [" + image.sprite.name + "]";
            // Fill is printed only below 1, with at most three decimals. For example, 0.25 prints
            // " fill 0.25".
            if (c is Image f && f.fillAmount < 1) line += $" fill {f.fillAmount:0.###}";
            if (c is Animation a && a.isPlaying) line += " (playing " + a.playing + ")";
        }
        Console.WriteLine(line);
        // Children are printed in transform order, one level deeper.
        foreach (Transform child in o.transform) Show(child.gameObject, depth + 1);
    }
}
