// The start: does the engine's part for the game's scripts on the engine stand-in. It loads the
// hangar, then reads commands from standard input, one a line, and prints what each does:
//   frames N | send OBJECT METHOD | touch X Y | untouch | key NAME | pref KEY N | buy ID | restore | show OBJECT
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Registers the two scene builders, loads the hangar, then splits each input line into words and
// dispatches them through Run. Commands act on state that the scripts share with the host: Input's
// touches and keys, the PlayerPrefs values the scripts read, and the store that
// DDDStoreManager.Instance holds. A missing or non-numeric argument surfaces as
// IndexOutOfRangeException or FormatException, which the loop reports as a bad command before it
// reads the next line. Find and Show look objects up by name, and Format renders each printed
// field.
Scenes.Register();
Scenes.Load("Hangar");
Console.WriteLine("loaded Hangar");

string line;
while ((line = Console.ReadLine()) != null)
{
    // Runs of spaces give no empty words, so a blank line has no words and is skipped, as is a
    // line whose first word starts with #.
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0 || w[0].StartsWith("#"))
        continue;
    Console.WriteLine("> " + line);
    try
    {
        Run(w);
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("bad command: " + line);
    }
}

static void Run(string[] w)
{
    switch (w[0])
    {
        case "frames":
            Engine.Step(int.Parse(w[1]));
            Console.WriteLine($"{w[1]} frames, time {Time.time:F2} s");
            break;
        case "send":
            // Every word between the command and the last word forms the object name, so "send
            // Main Camera Foo" calls Foo on "Main Camera".
            var target = Find(string.Join(" ", w[1..^1]));
            if (target)
                Console.WriteLine(target.SendMessage(w[^1]) ? $"{target.name}.{w[^1]}()" : $"{target.name} has no method {w[^1]}");
            break;
        case "touch":
            // The one finger stays down on each later frame until untouch empties the array;
            // "touch 200 200" matches the point where the sea scene puts the steering wheel.
            Input.touches = new[] { new Touch { position = new Vector2(float.Parse(w[1]), float.Parse(w[2])) } };
            Console.WriteLine($"finger at {Input.touches[0].position}");
            break;
        case "untouch":
            Input.touches = new Touch[0];
            Console.WriteLine("finger lifted");
            break;
        case "key":
            // Only KeyCode member names parse, and the match is case-sensitive, so "Escape" works
            // and "escape" does not; a number such as 0 also parses.
            if (Enum.TryParse(w[1], out KeyCode key))
            {
                Input.PressKey(key);
                Console.WriteLine($"{key} down for the next frame");
            }
            else
                Console.WriteLine("unknown key " + w[1]);
            break;
        case "pref":
            PlayerPrefs.SetInt(w[1], int.Parse(w[2]));
            Console.WriteLine($"saved {w[1]} = {w[2]}");
            break;
        case "buy":
            var item = DDDStoreManager.Instance.FindItemByID(w[1]);
            if (item == null)
                Console.WriteLine("no in-app item " + w[1]);
            else
                DDDStoreManager.Instance.store.Buy(item, i => Console.WriteLine($"bought {i.id}"), i => Console.WriteLine($"purchase of {i.id} failed"));
            break;
        case "restore":
            Console.WriteLine("restore: " + DDDStoreManager.Instance.store.Restore());
            break;
        case "show":
            var shown = Find(string.Join(" ", w[1..]));
            if (shown)
                Show(shown);
            break;
        default:
            Console.WriteLine("unknown command " + w[0]);
            break;
    }
}

static GameObject Find(string name)
{
    var go = GameObject.Find(name);
    if (!go)
        Console.WriteLine("no object " + name);
    return go;
}

/// <summary>Prints the object and the fields of each of its components, static ones too.</summary>
static void Show(GameObject go)
{
    Console.WriteLine($"{go.name}: active {go.activeSelf}, position {go.transform.position}, rotation {go.transform.eulerAngles}");
    foreach (var c in go.GetComponents<Component>().Where(c => c is not Transform))
    {
        Console.WriteLine($"  {c.GetType().Name}" + (c is Behaviour b ? $" (enabled {b.enabled})" : ""));
        // Static and private fields are included. Auto-property backing fields, whose names hold
        // '<', are left out, and so are fields declared by MonoBehaviour or its bases.
        foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            if (!f.Name.Contains('<') && !f.DeclaringType.IsAssignableFrom(typeof(MonoBehaviour)))
                Console.WriteLine($"    {f.Name} = {Format(f.GetValue(f.IsStatic ? null : c), 0)}");
    }
}

// Cases are tried in order, so a string is matched before IEnumerable and is not printed as
// characters. Collection elements keep the same depth. A [Serializable] class expands its public
// instance fields only at depths 0 and 1, so a LockParam prints as {level = 2, damage = 100,
// lastHits = 5}, and deeper values fall back to ToString.
static string Format(object v, int depth) => v switch
{
    null => "null",
    string s => $"\"{s}\"",
    Text t => $"Text \"{t.text}\"",
    UnityEngine.Object o => o.name,
    IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(x => Format(x, depth))) + "]",
    _ when depth < 2 && v.GetType().IsClass && v.GetType().IsDefined(typeof(SerializableAttribute)) =>
        "{" + string.Join(", ", v.GetType().GetFields().Where(f => !f.IsStatic).Select(f => $"{f.Name} = {Format(f.GetValue(v), depth + 1)}")) + "}",
    _ => v.ToString(),
};
