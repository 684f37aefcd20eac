// The host's part: starts the app as the Android device would (launch extras from the command line),
// runs the player loop at about 60 frames a second and turns each typed line into input at the next frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using com.dorrarix.indicar;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Holds the keys pressed by a key line. After the next frame runs, each one is released and
    /// the list is cleared, so a key line holds its key down for exactly one frame.
    /// </summary>
    static readonly List<KeyCode> heldKeys = new List<KeyCode>();

    public static int Main(string[] args)
    {
        Dictionary<string, string> extras = new Dictionary<string, string>();
        foreach (string arg in args)
        {
            // Only arguments with an = after at least one character become extras. For example,
            // level1.Debug=X gives the key level1.Debug with value X; =X and debug are skipped,
            // and a repeated key keeps its last value.
            int split = arg.IndexOf('=');
            if (split > 0)
            {
                extras[arg.Substring(0, split)] = arg.Substring(split + 1);
            }
        }
        // When the extra is missing, TryGetValue leaves debugCar null, so Build sets level1.Debug
        // to false.
        extras.TryGetValue("level1.Debug", out CarScene.debugCar);
        EngineHost.RegisterScene("CarScene", CarScene.Build);
        EngineHost.RegisterScene("DebugScene", CarScene.BuildDebugScene);
        com.unity3d.player.UnityPlayer.currentActivity = new UnityPlayerActivity(extras);
        Application.platform = RuntimePlatform.Android;
        // The bare word debug anywhere in the arguments loads DebugScene instead of CarScene.
        EngineHost.LoadScene(Array.IndexOf(args, "debug") >= 0 ? "DebugScene" : "CarScene");

        BlockingCollection<string> lines = new BlockingCollection<string>();
        // Console input is read on a background thread so the frame loop never blocks.
        // CompleteAdding at end of input lets the loop below finish.
        new Thread(() => {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        // Frames still to run before the next input line is taken.
        int wait = 0;
        while (!EngineHost.quitRequested)
        {
            // At most one line is applied per frame. For wait 3, Apply returns 3; the next three
            // passes only count down and run a frame each, and the following line is taken on the
            // fourth pass.
            if (wait > 0)
            {
                wait--;
            }
            else if (lines.TryTake(out string line))
            {
                wait = Apply(line);
            }
            EngineHost.RunFrame();
            // Keys are released only after RunFrame, so the frame just run saw them held.
            foreach (KeyCode key in heldKeys)
            {
                Input.SetKey(key, false);
            }
            heldKeys.Clear();
            // IsCompleted is true only after input has ended and every line has been taken. The
            // loop therefore stops once all input and the last wait are done, or earlier on quit.
            if (wait == 0 && lines.IsCompleted)
            {
                break;
            }
            // About 16 milliseconds per pass gives roughly 60 frames a second.
            Thread.Sleep(16);
        }
        return 0;
    }

    // Applies one typed line; returns the number of frames to run before the next line.
    static int Apply(string line)
    {
        // The line splits once into a command and the rest, which keeps inner spaces for click
        // paths and set values. args splits the rest again at spaces.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return 0;
        }
        string rest = words.Length > 1 ? words[1] : string.Empty;
        string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "click":
                // Resolve with click true prefers a button showing a sprite of that name over a
                // non-button object found by that name.
                GameObject target = Resolve(rest, true);
                if (target == null)
                {
                    Console.WriteLine("no object " + rest);
                }
                EngineHost.Click(target);
                break;
            case "call":
                Call(args);
                break;
            case "set":
                GameObject field = Resolve(args[0]);
                // The value is everything after the first argument, so text with spaces survives.
                // A Slider gets it as an invariant-culture float; an InputField or Text gets the
                // text itself.
                string value = rest.Substring(args[0].Length).Trim();
                if (field.GetComponent<Slider>() != null)
                {
                    field.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
                }
                else if (field.GetComponent<InputField>() != null)
                {
                    field.GetComponent<InputField>().text = value;
                }
                else
                {
                    field.GetComponent<Text>().text = value;
                }
                break;
            case "key":
                // The key name must match a KeyCode member, for example key Space.
                KeyCode key = Enum.Parse<KeyCode>(rest);
                Input.SetKey(key, true);
                heldKeys.Add(key);
                break;
            case "scroll":
                Input.Scroll(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "tap":
                Input.PressMouse();
                break;
            case "touch":
                // touch left 10 20 touches the left controller at (10, 20); release left ends that
                // touch.
                Touch(args[0]).OnTouch(new Vector2(float.Parse(args[1], CultureInfo.InvariantCulture), float.Parse(args[2], CultureInfo.InvariantCulture)));
                break;
            case "release":
                Touch(args[0]).OnRelease();
                break;
            case "show":
                Console.Write(EngineHost.Dump(Resolve(rest)));
                break;
            case "wait":
                // wait returns its count to Main instead of 0.
                return int.Parse(rest);
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown input: " + line);
                break;
        }
        return 0;
    }

    static SimpleTouchController Touch(string side)
    {
        // left selects TouchLeft, and every other word selects TouchRight.
        return Resolve(side == "left" ? "TouchLeft" : "TouchRight").GetComponent<SimpleTouchController>();
    }

    // A path of names from anywhere in the scene; "#i" is the i-th child, ".." the parent. The first name
    // may also be the sprite an Image shows, as the user sees a part's button by its picture (for a click, the
    // button showing it comes before a car part of that name).
    static GameObject Resolve(string path, bool click = false)
    {
        // MyPagePanel/Panel_main/#2 finds MyPagePanel by name, steps to its child Panel_main, then
        // to the child at index 2, which is Main2. A .. segment steps up to the parent.
        string[] segments = path.Split('/');
        GameObject current = EngineHost.Find(segments[0]);
        // The sprite search runs when no object has that name, or, for a click, when the named
        // object has no Button. If the search finds nothing, the object found by name is kept.
        if (current == null || click && current.GetComponent<Button>() == null)
        {
            current = FindBySprite(segments[0]) ?? current;
        }
        for (int i = 1; i < segments.Length && current != null; i++)
        {
            Transform t = current.transform;
            if (segments[i] == "..")
            {
                t = t.parent;
            }
            else if (segments[i].StartsWith("#"))
            {
                t = t.GetChild(int.Parse(segments[i].Substring(1)));
            }
            else
            {
                t = t.Find(segments[i]);
            }
            // A missing parent or child name ends the walk with null.
            current = t == null ? null : t.gameObject;
        }
        return current;
    }

    static GameObject FindBySprite(string sprite)
    {
        // Roots are searched in EngineHost.roots order and inactive objects are included, so the
        // first Image showing that sprite wins.
        foreach (GameObject root in EngineHost.roots)
        {
            foreach (Image image in root.transform.GetComponentsInChildren<Image>(true))
            {
                if (image.sprite != null && image.sprite.name == sprite)
                {
                    return image.gameObject;
                }
            }
        }
        return null;
    }

    // Calls a public method of the first component of that type, as an inspector-wired UI event would.
    static void Call(string[] args)
    {
        // The first argument has the form Type.Method, for example call
        // ColorPickerTester.panelOff; the remaining arguments are passed to the method.
        string[] name = args[0].Split('.');
        foreach (GameObject root in EngineHost.roots)
        {
            foreach (Component component in root.transform.GetComponentsInChildren<Component>(true))
            {
                if (component.GetType().Name != name[0])
                {
                    continue;
                }
                // The method is chosen by name and argument count only. If several overloads have
                // the same count, the first one returned is used.
                MethodInfo method = Array.Find(component.GetType().GetMethods(), m => m.Name == name[1] && m.GetParameters().Length == args.Length - 1);
                object[] values = new object[args.Length - 1];
                for (int i = 0; i < values.Length; i++)
                {
                    // Each argument is converted to its parameter's type by Convert.
                    values[i] = Convert(args[i + 1], method.GetParameters()[i].ParameterType);
                }
                try
                {
                    method.Invoke(component, values);
                }
                catch (TargetInvocationException e)
                {
                    // An exception thrown inside the method is printed, and the loop goes on.
                    Console.WriteLine("Exception: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                }
                // Only the first component of that type in root order is called, even if others
                // exist.
                return;
            }
        }
        Console.WriteLine("no component " + args[0]);
    }

    static object Convert(string text, Type type)
    {
        // A Color is written as r,g,b, for example 1,0,0.5, and alpha is left at 1. Other types go
        // through ChangeType with the invariant culture, so 0.5 parses as a float on any machine.
        if (type == typeof(Color))
        {
            string[] rgb = text.Split(',');
            return new Color(float.Parse(rgb[0], CultureInfo.InvariantCulture), float.Parse(rgb[1], CultureInfo.InvariantCulture), float.Parse(rgb[2], CultureInfo.InvariantCulture));
        }
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
