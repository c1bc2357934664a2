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
        PlayerPrefs.Save();
    }

    /// <summary>One frame, and the first frame of a scene that it loads.</summary>
    static void Step() {
        if (Engine.Frame()) Engine.Frame();
    }

    static GameObject Named(string name) {
        var go = Engine.Objects.FirstOrDefault(o => o.name == name);
        if (go == null) throw new ArgumentException("no object named " + name);
        return go;
    }

    static void Run(string[] words) {
        if (words.Length == 0) return;
        switch (words.Length > 1 ? words[0] : "") {
            case "frames":
                for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame();
                return;
            case "key":
                Input.Press(Enum.Parse<KeyCode>(words[1], true));
                break;
            case "set":
                var value = string.Join(" ", words.Skip(3));
                var c = Named(words[1]).GetComponents<Component>().FirstOrDefault(k => k.GetType().GetField(words[2]) != null);
                if (c == null) throw new ArgumentException(words[1] + " has no field " + words[2]);
                var f = c.GetType().GetField(words[2]);
                f.SetValue(c, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
                return;
            case "destroy":
                UnityEngine.Object.Destroy(Named(words[1]));
                break;
            case "enable":
                Named(words[1]).SetActive(true);
                break;
            case "collide":
                Named(words[1]).SendMessage("OnCollisionEnter", new Collision(Named(words[2]).transform));
                break;
            default:
                if (words[0] == "show") {
                    Show();
                    return;
                }
                var click = Engine.Objects.FirstOrDefault(o => o.activeSelf && o.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null));
                if (click == null) {
                    Console.WriteLine("unknown: " + string.Join(" ", words));
                    return;
                }
                click.SendMessage(words[0]);
                break;
        }
        Step();
    }

    static void Show() {
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}  time {1:0.###}  timeScale {2:0.###}", Application.loadedLevelName, Time.time, Time.timeScale));
        foreach (var go in Engine.Objects.Where(o => o.activeSelf)) {
            Console.WriteLine(go.name + " " + go.transform.position);
            foreach (var c in go.GetComponents<Component>().Skip(1)) {
                var members = c.GetType().GetFields().Select(f => f.Name + "=" + Plain(f.GetValue(c), f.FieldType))
                    .Concat(c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(p => p.Name + "=" + Plain(p.GetValue(c), p.PropertyType)));
                Console.WriteLine("  " + c.GetType().Name + " " + string.Join(" ", members.Where(m => !m.EndsWith("=?"))));
            }
        }
    }

    /// <summary>A plain value as text; "?" for what is not plain, such as an array.</summary>
    static string Plain(object value, Type type) {
        var o = value as UnityEngine.Object;
        if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return o ? o.name : "null";
        if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);
        return "?";
    }
}
