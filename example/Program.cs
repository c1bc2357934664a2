/*
 * Drives the engine from standard input. Main loads the first level, then Run turns each line into
 * one of several actions: a frame count, a field write, a key press, a destroy, an enable, a
 * collision or a click on a public method. Most actions are followed by Step so their effects run.
 * Show prints the active objects with their plain public fields. A failing line prints its message
 * and the loop goes on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>The host: starts at the Preloader, then turns each typed line into clicks, keys, events and frames.</summary>
public static class Program {

    public static void Main() {
        Engine.Levels = Scenes.Levels;
        Engine.Build = Scenes.Build;
        // Step runs the Preloader's first frame and, if that frame loads a scene, the new scene's
        // first frame too.
        Engine.Load(Scenes.Levels[0]);
        Step();
        string line;
        while ((line = Console.ReadLine()) != null) {
            try {
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            } catch (Exception e) {
                Console.WriteLine(e.Message);
            }
        }
        // Preferences reach the file only here, when input ends.
        PlayerPrefs.Save();
    }

    /// <summary>One frame, and the first frame of a scene that it loads.</summary>
    static void Step() {
        // A frame that loads a scene leaves the new objects unstarted, so the second frame runs
        // their Start and first Update.
        if (Engine.Frame()) Engine.Frame();
    }

    static GameObject Named(string name) {
        return Engine.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);
    }

    static void Run(string[] words) {
        if (words.Length == 0) return;
        // Only a line of two or more words has a verb; a single word is either show or the name of
        // a method to click.
        string verb = words.Length > 1 ? words[0] : "";
        if (verb == "frames") {
            for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame();
            return;
        } else if (verb == "set") {
            // Writes the public field words[2] on the first component that has it, from the rest
            // of the line converted with invariant culture; for example, set PowerMeter value 0.5
            // stores 0.5f.
            var c = Named(words[1]).GetComponents<Component>().FirstOrDefault(k => k.GetType().GetField(words[2]) != null)
                ?? throw new ArgumentException(words[1] + " has no field " + words[2]);
            var f = c.GetType().GetField(words[2]);
            f.SetValue(c, Convert.ChangeType(string.Join(" ", words.Skip(3)), f.FieldType, CultureInfo.InvariantCulture));
            return;
        } else if (verb == "key") {
            Input.Press(Enum.Parse<KeyCode>(words[1], true));
        } else if (verb == "destroy") {
            UnityEngine.Object.Destroy(Named(words[1]));
        } else if (verb == "enable") {
            Named(words[1]).SetActive(true);
        } else if (verb == "collide") {
            Named(words[1]).SendMessage("OnCollisionEnter", new Collision(Named(words[2]).transform));
        } else if (words.Length == 1 && words[0] == "show") {
            Show();
            return;
        } else {
            // Clicks the first active object whose behaviour declares a public instance method of
            // that name; inherited methods do not count.
            var click = words.Length != 1 ? null : Engine.Objects.FirstOrDefault(o => o.activeSelf
                && o.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null));
            if (click == null) {
                Console.WriteLine("unknown: " + string.Join(" ", words));
                return;
            }
            click.SendMessage(words[0]);
        }
        Step();
    }

    static void Show() {
        Console.WriteLine($"{Application.loadedLevelName}  time {Time.time:0.###}  timeScale {Time.timeScale:0.###}");
        foreach (var go in Engine.Objects.Where(o => o.activeSelf)) {
            Console.WriteLine(go.name + " " + go.transform.position);
            // Skip(1) leaves out the Transform, which is always the first component; fields that
            // Plain cannot print are dropped.
            foreach (var c in go.GetComponents<Component>().Skip(1)) {
                var fields = c.GetType().GetFields().Select(f => f.Name + "=" + Plain(f.GetValue(c), f.FieldType));
                Console.WriteLine("  " + c.GetType().Name + " " + string.Join(" ", fields.Where(m => !m.EndsWith("=?"))));
            }
        }
    }

    /// <summary>A plain value as text; "?" for what is not plain, such as an array.</summary>
    static string Plain(object value, Type type) {
        var o = value as UnityEngine.Object;
        // The implicit bool makes a destroyed object print as null.
        if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return o ? o.name : "null";
        return type.IsPrimitive || type.IsEnum || type == typeof(string) ? Convert.ToString(value, CultureInfo.InvariantCulture) : "?";
    }
}
