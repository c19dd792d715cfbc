// The start: does Unity's part. Loads the first scene (LoginScene, or the one named), then reads
// commands, one a line, turns them into frames, touches, keys and button clicks, and prints what
// the screen would show.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Set by the "quit" command; the read loop in Main checks it before reading each line.
    /// </summary>
    private static bool _quit;

    public static void Main(string[] args)
    {
        // Invariant culture makes numbers printed to the console, such as positions, use a dot as
        // the decimal sign on any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start(args.Length > 0 ? args[0] : "LoginScene");
        string line;
        while (!Engine.QuitRequested && !_quit && (line = Console.ReadLine()) != null) Execute(line);
    }

    /// <summary>
    /// Register fills Engine.Scenes before the first scene is loaded by name.
    /// </summary>
    public static void Start(string scene)
    {
        Scene.Register();
        Load(scene);
    }

    public static void Load(string scene)
    {
        Engine.LoadScene(scene);
    }

    /// <summary>
    /// Runs count frames and stops early if the game asks to quit. Keys added by the "key" command
    /// are cleared after each frame, so a key press lasts exactly one frame.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++)
        {
            Engine.Frame();
            Input.KeysDown.Clear();
        }
    }

    /// <summary>
    /// Holds one touch with finger 0 in the given phase for the given frames, then leaves no touch
    /// at all, so the next frame sees the finger lifted.
    /// </summary>
    private static void Touch(TouchPhase phase, int frames = 1)
    {
        Input.touches = new[] { new Touch { fingerId = 0, phase = phase } };
        Frames(frames);
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// Converts seconds to frames at 60 per second, rounded: "0.5" gives 30, "1.01" gives 61.
    /// </summary>
    private static int Seconds(string s) => (int)Math.Round(float.Parse(s, CultureInfo.InvariantCulture) * 60);

    public static void Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0) return;
        Console.WriteLine("> " + line);
        // Splits once: the first word is the command and the rest, spaces included, is its
        // argument.
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        try
        {
            switch (words[0])
            {
                case "wait": Frames(Seconds(rest)); break;
                // A tap takes two frames: one with Began, one with Ended.
                case "tap": Touch(TouchPhase.Began); Touch(TouchPhase.Ended); break;
                case "hold":
                    Touch(TouchPhase.Began);
                    // Began and Ended take a frame each, so the stationary part gets two fewer:
                    // "hold 1.5" is 90 frames, 1 + 88 + 1. Holds shorter than two frames still run
                    // Began and Ended.
                    Touch(TouchPhase.Stationary, Math.Max(0, Seconds(rest) - 2));
                    Touch(TouchPhase.Ended);
                    break;
                case "key":
                    Input.KeysDown.Add(Enum.Parse<KeyCode>(rest));
                    Frames(1);
                    break;
                case "click": Click(rest); break;
                case "fields": Print(Find(rest)); break;
                case "drag": Drag(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "type":
                    // Fires the change event with the same text after setting it, so listeners
                    // such as the VibrationTest hook receive the new value.
                    InputField field = Engine.FindObject<InputField>();
                    field.text = rest;
                    field.onValueChanged.Invoke(rest);
                    break;
                case "screen": Screen(); break;
                case "objects": Objects(rest); break;
                case "quit": _quit = true; break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            // GetBaseException unwraps the TargetInvocationException that reflection's Invoke puts
            // around errors, so the printed message is the called method's own.
            Console.WriteLine("error: " + e.GetBaseException().Message);
        }
    }

    /// <summary>The scene's component of that type, an active one first.</summary>
    private static Component Find(string type)
    {
        // Matches by simple type name. Sorting on !activeInHierarchy puts active objects first,
        // since false sorts before true. The sort is stable, so within each group scene order
        // decides.
        Component component = Engine.SceneObjects().OrderBy(g => !g.activeInHierarchy)
            .Select(g => g.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == type)).FirstOrDefault(c => c != null);
        if (component == null) throw new Exception("no " + type + " in the scene");
        return component;
    }

    /// <summary>What a button does: a public method of the scene's object of that type.</summary>
    private static void Click(string rest)
    {
        // The syntax is "Type.Method" or "Type.Method argument"; the argument is everything after
        // the first space.
        string[] words = rest.Split(' ', 2);
        string[] target = words[0].Split('.');
        Component component = Find(target[0]);
        int argCount = words.Length > 1 ? 1 : 0;
        // Picks the first public method with that name whose parameter count is zero or one,
        // matching whether an argument was given.
        MethodInfo method = component.GetType().GetMethods().First(m => m.Name == target[1] && m.GetParameters().Length == argCount);
        // The argument text is converted to the parameter's type, e.g. "3" to an int for an int
        // parameter.
        object[] args = argCount == 0 ? new object[0]
            : new[] { Convert.ChangeType(words[1], method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        Print(method.Invoke(component, args));
    }

    /// <summary>A value as itself; an object as its public fields.</summary>
    private static void Print(object result)
    {
        // Invoke returns null for a void method, so nothing is printed for it.
        if (result == null) return;
        if (result.GetType().IsPrimitive || result is string)
        {
            Console.WriteLine("  " + result);
            return;
        }
        // Prints one line per field, e.g. "  Coins = 12", with lists shown as "[a, b]".
        foreach (FieldInfo f in result.GetType().GetFields())
        {
            object value = f.GetValue(result);
            Console.WriteLine("  " + f.Name + " = " + (value is IList list ? "[" + string.Join(", ", list.Cast<object>()) + "]" : value));
        }
    }

    /// <summary>Drags the skin carousel by dx pixels over a third of a second and lets go.</summary>
    private static void Drag(float dx)
    {
        // Twenty steps of dx/20 pixels, each followed by a frame, make the drag last 20 frames.
        // That is a third of a second at the 60 frames per second that "wait" uses.
        SnapScrolling snap = Engine.FindObject<SnapScrolling>();
        snap.ScrollPanel.OnBeginDrag();
        snap.Scrolling(true);
        for (int i = 0; i < 20; i++)
        {
            snap.ScrollPanel.OnDrag(new Vector2(dx / 20, 0));
            Frames(1);
        }
        snap.ScrollPanel.OnEndDrag();
        snap.Scrolling(false);
    }

    /// <summary>
    /// Builds the hierarchy path from the root down, e.g. "Canvas/Hud/Score".
    /// </summary>
    private static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

    private static void Screen()
    {
        foreach (GameObject g in Engine.SceneObjects(true))
        {
            var parts = new StringBuilder();
            // An object is printed only if it shows something: text, a sprite, a material or an
            // animator state.
            if (g.GetComponent<Text>() is Text text) parts.Append(" \"" + text.text + "\"");
            if (g.GetComponent<TMP_Text>() is TMP_Text tmp) parts.Append(" \"" + tmp.text + "\"");
            if (g.GetComponent<Image>() is Image image && image.sprite != null) parts.Append(" sprite " + image.sprite.name);
            if (g.GetComponent<Renderer>() is Renderer renderer && renderer.material != null) parts.Append(" material " + renderer.material.name);
            if (g.GetComponent<Animator>() is Animator animator && animator.State != "") parts.Append(" animator " + animator.State);
            if (parts.Length > 0) Console.WriteLine("  " + Path(g) + ":" + parts);
        }
    }

    private static void Objects(string name)
    {
        // Matches by substring, so "Coin" also lists "TutorialCoin0"; the printed positions are
        // world positions.
        foreach (GameObject g in Engine.SceneObjects(true))
            if (g.name.Contains(name)) Console.WriteLine("  " + Path(g) + " " + g.transform.position);
    }
}
