// The start: builds the scene, runs Unity's frame loop and reads commands, one a line, from standard
// input (see README.md). PREFS_FILE picks the PlayerPrefs file (game.prefs by default).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        GameScene.Build(Environment.GetEnvironmentVariable("PREFS_FILE") ?? "game.prefs");
        string line;
        while (!Host.quitRequested && (line = Console.ReadLine()) != null)
            Run(line, Console.Out);
        PlayerPrefs.Save(); // as Unity does when the application quits
    }

    public static void Run(string line, TextWriter output)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
            return;
        try
        {
            switch (w[0])
            {
                case "wait": Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "tap": Host.Click(); Host.Step(0.02f); break;
                case "press": Host.Press(Enum.Parse<KeyCode>(w[1])); Host.Step(0.02f); break;
                case "release": Host.Release(Enum.Parse<KeyCode>(w[1])); Host.Step(0.02f); break;
                case "call": Call(Find(w[1]), w[2], w.Length > 3 ? w[3] : null); break;
                case "level": LevelButton(int.Parse(w[1])); break;
                case "touch":
                case "leave": Host.Contact(Find(w[1]).GetComponent<Collider>(), Find(w[2]).GetComponent<Collider>(), w[0] == "touch"); break;
                case "move":
                    Transform t = Find(w[1]).transform;
                    t.position = new Vector3(F(w[2]), F(w[3]), F(w[4]));
                    t.rotation = Quaternion.Euler(0f, 0f, w.Length > 5 ? F(w[5]) : 0f);
                    break;
                case "show":
                    if (w.Length > 1)
                        ShowObject(Find(w[1]), output);
                    else
                        Show(output);
                    break;
                default: output.WriteLine("Unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
        {
            output.WriteLine("Cannot do \"" + line.Trim() + "\": " + e.Message);
        }
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // Active objects by name first, then the scene's own objects, inactive ones too.
    static GameObject Find(string name) => GameObject.Find(name) ?? (GameScene.objects.TryGetValue(name, out GameObject g) && g ? g : null)
        ?? throw new ArgumentException("no object named " + name);

    // What a UI button's listener does: calls a method, or sets a property, on the object or one of its
    // components ("Type.member" picks the component), with an optional argument.
    static void Call(GameObject target, string member, string arg)
    {
        string[] parts = member.Split('.');
        string name = parts[parts.Length - 1];
        var candidates = new object[] { target }.Concat(target.GetComponentsInChildren<Component>().Where(c => c.gameObject == target))
            .Where(o => parts.Length == 1 || o.GetType().Name == parts[0]);
        foreach (object o in candidates)
        {
            MethodInfo m = o.GetType().GetMethods().FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (arg == null ? 0 : 1))
                ?? o.GetType().GetProperty(name)?.SetMethod;
            if (m == null)
                continue;
            object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            m.Invoke(o, args);
            return;
        }
        throw new ArgumentException(target.name + " has no " + member);
    }

    // Taps the level button that shows that level, as a player does.
    static void LevelButton(int number)
    {
        MenuManager m = MenuManager.Instance;
        LevelButtonScript button = new[] { m._LevelButtonsContainer, m._LevelButtonsContainer2, m._LevelButtonsContainer3, m._LevelButtonsContainer4 }
            .SelectMany(c => c.GetComponentsInChildren<LevelButtonScript>())
            .FirstOrDefault(b => b.gameObject.activeInHierarchy && b.LevelName == number)
            ?? throw new ArgumentException("no level button for level " + number + " is shown");
        button.LoadLevel();
    }

    static void Show(TextWriter output)
    {
        GameObject canvas = GameScene.objects["Canvas"];
        output.WriteLine("Screens: " + string.Join(", ", GameScene.objects.Values
            .Where(g => g && g != canvas && g.transform.root == canvas.transform && g.activeInHierarchy && g.GetComponent<Graphic>() == null).Select(g => g.name)));
        foreach (Text label in canvas.GetComponentsInChildren<Text>().Where(t => t.gameObject.activeInHierarchy && t.text != ""))
            output.WriteLine("  " + label.name + ": " + label.text.Replace("\n", " / "));
        output.WriteLine("Banners: " + string.Join(", ", BannerView.all.Where(b => b.Visible).Select(b => b.Position + " " + b.Size.Width + "x" + b.Size.Height)));
        Motorcycle_Controller bike = Motorcycle_Controller.Instance;
        if (bike)
            output.WriteLine(FormattableString.Invariant($"Bike: position {bike.body.transform.position}, roll {bike.body.transform.eulerAngles.z:F0}, ")
                + $"accelerate {bike.accelerate}, brake {bike.brake}, left {bike.left}, right {bike.right}, "
                + FormattableString.Invariant($"rear wheel spin {bike.rearWheel.angularVelocity.magnitude:F1}, on ground {bike.onGround}, crashed {bike.crashed}"));
        if (GameObject.FindGameObjectWithTag("Level"))
            output.WriteLine(FormattableString.Invariant($"Time scale: {Time.timeScale:0.##}; water displacement: ") + (Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON") ? "on" : "off")
                + string.Concat(Gizmos.lines.Select(l => $"; gizmo line {l.from} to {l.to} {l.color}")));
    }

    static void ShowObject(GameObject g, TextWriter output)
    {
        output.WriteLine($"{g.name}: active {g.activeInHierarchy}, position {g.transform.position}, angles {g.transform.eulerAngles}");
        foreach (Component c in g.GetComponentsInChildren<Component>().Where(c => c.gameObject == g && !(c is Transform)))
        {
            object enabled = c.GetType().GetProperty("enabled")?.GetValue(c) ?? c.GetType().GetField("enabled")?.GetValue(c);
            string state = c switch
            {
                Rigidbody r => $"kinematic {r.isKinematic}",
                Renderer r => $"material {r.material?.name}, texture offset {r.material?.GetTextureOffset("_MainTex")}",
                AudioSource a => FormattableString.Invariant($"volume {a.volume:0.##}, pitch {a.pitch:0.##}"),
                ParticleSystem p => FormattableString.Invariant($"rate {p.emission.rateOverTime}"),
                _ => null
            };
            string[] parts = new[] { enabled is bool on ? (on ? "enabled" : "disabled") : null, state }.Where(x => x != null).ToArray();
            output.WriteLine("  " + c.GetType().Name + (parts.Length > 0 ? " (" + string.Join(", ", parts) + ")" : ""));
        }
    }
}
