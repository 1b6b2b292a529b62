using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BE;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The console player, the game's start: it loads the scenes, runs the frames and delivers the
/// user's clicks, typed one command a line (see README.md).
/// </summary>
public static class Player
{
    public static void Main(string[] args)
    {
        string prefs = "playerprefs.txt";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs")
                prefs = args[i + 1];
            else if (args[i] == "--aspect")
                Scenes.Aspect = float.Parse(args[i + 1], CultureInfo.InvariantCulture);
        }
        Start(prefs);
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
            }
        }
        PlayerPrefs.Save();
    }

    // Starts the game afresh, with its prefs in that file (none: in memory only), at the splash.
    public static void Start(string prefsFile)
    {
        Engine.Restart(typeof(SlotGame).Assembly);
        if (prefsFile != null)
            PlayerPrefs.UseFile(prefsFile);
        Scenes.Register();
        Application.LoadLevel(0);
        Frame();
    }

    public static void Wait(float seconds)
    {
        for (int frames = (int)Math.Round(seconds / Engine.FrameTime); frames > 0 && !Engine.HasQuit; frames--)
            Frame();
    }

    // A scene loaded at the end of a frame starts in the next one, before the user can act on it.
    static void Frame()
    {
        if (Engine.Frame())
            Engine.Frame();
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "key":
                if (words[1] != "escape")
                    throw new ArgumentException("only the escape key is known");
                if (Engine.Press(KeyCode.Escape))
                    Engine.Frame();
                return;
            case "show":
                Console.Write(Show());
                return;
            case "set":
                string value = string.Join(" ", words.Skip(2));
                object target = Field(words[1], out MonoBehaviour owner).GetValue(owner);
                if (target is InputField input)
                    input.text = value;
                else
                    ((Slider)target).value = float.Parse(value, CultureInfo.InvariantCulture);
                break;
            default:
                Call(words[0], words.Skip(1).ToArray());
                break;
        }
        Frame();
    }

    static MonoBehaviour Find(string typeName)
    {
        foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
            if (b.GetType().Name == typeName)
                return b;
        throw new ArgumentException("no live " + typeName);
    }

    static FieldInfo Field(string name, out MonoBehaviour owner)
    {
        int dot = name.LastIndexOf('.');
        owner = Find(name.Substring(0, dot));
        return owner.GetType().GetField(name.Substring(dot + 1)) ?? throw new ArgumentException("no field " + name);
    }

    static void Call(string name, string[] args)
    {
        int dot = name.LastIndexOf('.');
        if (dot < 0)
            throw new ArgumentException("unknown command " + name);
        MonoBehaviour owner = Find(name.Substring(0, dot));
        MethodInfo method = owner.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(m => m.Name == name.Substring(dot + 1) && m.GetParameters().Length == args.Length)
            ?? throw new ArgumentException("no method " + name + " taking " + args.Length + " arguments");
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            Type t = parameters[i].ParameterType;
            if (t == typeof(Vector2))
            {
                string[] xy = args[i].Split(',');
                values[i] = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
            }
            else
                values[i] = Convert.ChangeType(args[i], t, CultureInfo.InvariantCulture);
        }
        method.Invoke(method.IsStatic ? null : owner, values);
    }

    // The scene, the open panels and disabled buttons, the non-empty texts by field name and, on a
    // slot scene, the reels.
    public static string Show()
    {
        List<string> open = new List<string>(), texts = new List<string>();
        HashSet<object> seen = new HashSet<object>();
        foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
            foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = f.GetValue(b);
                if (value is GameObject go && go.activeInHierarchy && seen.Add(go))
                    open.Add(f.Name + (go.GetComponent<Button>() is Button button && !button.interactable ? " (disabled)" : ""));
                else if (value is Button button && button.gameObject.activeInHierarchy && !button.interactable && seen.Add(button))
                    open.Add(f.Name + " (disabled)");
                else if (value is List<Button> buttons)
                    foreach (Button listed in buttons)
                        if (listed && listed.gameObject.activeInHierarchy && !listed.interactable && seen.Add(listed))
                            open.Add(listed.name + " (disabled)");
                if (value is Text text && text && text.text != "" && seen.Add(text))
                    texts.Add(f.Name + ": " + text.text);
            }
        string shown = "scene: " + Engine.Scenes[Application.loadedLevel] + "\nopen: " + string.Join(", ", open) + "\n";
        foreach (string text in texts)
            shown += "  " + text.Replace("\n", " ") + "\n";
        if (SlotGame.instance && SlotGame.instance.transform.Find("Reel0"))
        {
            shown += "reels (line markers at x " + SlotGame.instance.LeftMarkerXPos + " and " + SlotGame.instance.RightMarkerXPos + "):\n";
            for (int row = 0; row < 3; row++)
            {
                for (int reel = 0; reel < 5; reel++)
                    shown += "  " + SlotGame.instance.transform.Find("Reel" + reel).GetChild(row).name.Replace("(Clone)", "").PadRight(8);
                shown += "\n";
            }
        }
        return shown;
    }
}
