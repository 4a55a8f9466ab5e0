// The start: does Unity's part as host. It plays the game's scenes (see Scenes) from typed input,
// one command a line, and ends when the input ends or the game quits. The commands are in the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Scenes.Build is registered before Main runs, so every scene load, the first one included, is
    /// built in code by its name.
    /// </summary>
    static Program()
    {
        Engine.sceneBuilder = Scenes.Build;
    }

    public static void Main()
    {
        Execute("scene mainmenu");
        string line;
        // Engine.quit is checked before each read, so no further line is consumed once the game
        // quits; a closed input, where ReadLine gives null, also ends the loop.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Execute(line);
    }

    public static void Execute(string line)
    {
        // Empty entries are dropped, so runs of spaces act as one and "wait  1" is "wait 1"; blank
        // lines and lines starting with # do nothing.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        // A missing word (words[1] out of range), a bad number or an unknown name throws here, and
        // the catch reports it so the next line still runs.
        try
        {
            switch (words[0])
            {
                case "scene":
                    // The name is checked here because Scenes.Build builds a map for any name
                    // other than mainmenu.
                    if (!Scenes.names.Contains(words[1])) throw new ArgumentException("no scene " + words[1]);
                    SceneManager.LoadScene(words[1]);
                    // LoadScene only asks for the scene, and the build happens at the start of the
                    // next frame, so one Step is run to make it.
                    Engine.Step();
                    break;
                // This holds the key for one frame, since Run turns Engine.frameTime, 0.02
                // seconds, into a single Step.
                case "key": Hold(words[1], Engine.frameTime); break;
                case "hold": Hold(words[1], Number(words[2])); break;
                // This only moves the pointer, and no frame runs until a later command steps.
                case "mouse": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2])); break;
                case "wheel":
                    Input.scrollWheel = Number(words[1]);
                    Engine.Step();
                    break;
                // Run rounds the seconds to whole frames, so 1 second gives 50 frames of 0.02.
                case "wait": Engine.Run(Number(words[1])); break;
                case "click": Click(Find(words[1]), words[2], words.Skip(3).ToArray()); break;
                case "set": Set(Find(words[1]), words[2], words[3]); break;
                // The rest of the line is joined back with single spaces, so an object name that
                // contains spaces still works.
                case "show": Show(words.Length > 1 ? Find(string.Join(" ", words.Skip(1))) : null); break;
                default: throw new ArgumentException("no command " + words[0]);
            }
        }
        catch (Exception e)
        {
            // Reflection wraps an invoked method's exception in TargetInvocationException, so the
            // inner message is shown when there is one.
            Console.WriteLine("can't do: " + line + " (" + (e.InnerException ?? e).Message + ")");
        }
        if (Engine.quit) Console.WriteLine("quit");
    }

    /// <summary>
    /// The invariant culture keeps '.' as the decimal mark whatever the machine's locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Enums parse by member name, ignoring case. Other types go through Convert, so "true" becomes
    /// a bool and "3" an int.
    /// </summary>
    static object Parse(string text, Type type) =>
        type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object " + name);

    /// <summary>Holds a key, or keys joined by '+', while the game runs.</summary>
    static void Hold(string keys, float seconds)
    {
        // "w+Space" gives two codes, which are pressed together and released together after the
        // run.
        KeyCode[] codes = keys.Split('+').Select(Input.KeyByName).ToArray();
        foreach (KeyCode code in codes) Input.Press(code);
        Engine.Run(seconds);
        foreach (KeyCode code in codes) Input.Release(code);
    }

    /// <summary>Calls a public method of a script on the object, as a menu button does, then runs a frame.</summary>
    static void Click(GameObject target, string method, string[] args)
    {
        foreach (Component c in target.GetComponents<Component>())
        {
            // Only public methods are considered, and the first component with a method of that
            // name and argument count wins.
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            // Each word is parsed to its parameter's type, so a bad word throws before the method
            // is called.
            m.Invoke(c, m.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray());
            // One frame runs so that the call's effects take place.
            Engine.Step();
            return;
        }
        throw new ArgumentException("no method " + method);
    }

    /// <summary>Sets a public field of a script on the object, as the editor's inspector does.</summary>
    static void Set(GameObject target, string field, string value)
    {
        foreach (Component c in target.GetComponents<Component>())
        {
            // GetField without flags finds public fields only. The first component that has the
            // field is set, and no frame runs.
            FieldInfo f = c.GetType().GetField(field);
            if (f == null) continue;
            f.SetValue(c, Parse(value, f.FieldType));
            return;
        }
        throw new ArgumentException("no field " + field);
    }

    /// <summary>The scene, the time scale, then each active root and scripted object (or the named one)
    /// with its position, rotation and its scripts' public state.</summary>
    static void Show(GameObject only)
    {
        Console.WriteLine("scene " + Engine.scene + ", timeScale " + Format(Time.timeScale));
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            // Scripts from the assembly that defines MonoBehaviour, such as Animator, are left
            // out.
            MonoBehaviour[] scripts = t.GetComponents<MonoBehaviour>().Where(s => s.GetType().Assembly != typeof(MonoBehaviour).Assembly).ToArray();
            // With a name given, only that object prints. Otherwise a child prints only if it has
            // a script, while a root always prints.
            if (only != null ? t.gameObject != only : t.parent != null && scripts.Length == 0) continue;
            Console.WriteLine(t.name + " at " + t.position + " turned " + t.eulerAngles);
            foreach (MonoBehaviour s in scripts)
                Console.WriteLine("  " + s.GetType().Name + (s.enabled ? "" : " (disabled)") + string.Concat(State(s)));
        }
    }

    /// <summary>
    /// Only public instance fields and properties declared in the object's own assembly are listed,
    /// so inherited members such as enabled are skipped; each one gives " name=value".
    /// </summary>
    static IEnumerable<string> State(object o) =>
        o.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m.DeclaringType.Assembly == o.GetType().Assembly && (m is FieldInfo || m is PropertyInfo))
            .Select(m => " " + m.Name + "=" + Format(m is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)m).GetValue(o)));

    static string Format(object value)
    {
        // A destroyed Unity object compares false and prints "-", just as null does.
        if (value is Object o) return o ? o.ToString() : "-";
        if (value == null) return "-";
        // A float shows up to two decimals and none when whole, so 3f prints "3" and 1.5f prints
        // "1.5".
        if (value is float f) return f.ToString("0.##", CultureInfo.InvariantCulture);
        // Collections other than strings print as [a,b], with each item formatted in the same way.
        if (value is IEnumerable items && !(value is string)) return "[" + string.Join(",", items.Cast<object>().Select(Format)) + "]";
        // Classes from the game's assembly print their public state inside braces.
        if (value.GetType().Assembly == typeof(Entity).Assembly && value.GetType().IsClass)
            return "{" + string.Concat(State(value)).Trim() + "}";
        return value.ToString();
    }
}
