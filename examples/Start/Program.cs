// The start: what the Unity player does with the game's first scene, and no more. It makes the main camera
// object with DOTACamera and GameMain, runs frames, and reads typed lines that stand in for the screen and touch:
//   open <MonoBehaviour class>   adds that screen script to a new object under the UI root, as its prefab would
//   click <object path>          sends OnClick to that object, as NGUI's camera does
//   click <class> <static method>  calls that static method of a game class, as a button wired to it would
//   click <object path> <method> [values]
//                                calls that method of the object's scripts with each value made into its parameter's
//                                type (a component of the object at that path, the object, a text, a number, a point
//                                x,y,z): what a prefab's wiring passes on a click, where the prefab (not written) wired a
//                                button to its screen script, or the point of the ground a touch hits
//   type <object path> <text>    sets the UIInput there
//   show [object path]           prints the active objects (under the path) with their label texts and sound clips
//   wait <seconds>               runs frames for that long
//   quit                         Application.Quit (end of input does the same)
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    const float StepSeconds = 0.25f;

    /// <summary>What the first scene holds: the main camera object with DOTACamera and GameMain; its first second.</summary>
    public static void FirstScene()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<DOTACamera>();
        camera.AddComponent<GameMain>();
        EngineLoop.Run(1f);
    }

    static void Main()
    {
        EngineLoop.RealTime = true;   // as the player: frames keep pace with the clock, so the servers' answers come in
        FirstScene();
        Console.WriteLine("config.txt: game server " + MyConfig.Info.ServerHost + ":" + MyConfig.Info.ServerPort
            + ", update site " + MyConfig.Info.UpdateHost);
        Console.WriteLine("network " + (Game.GameGloble.myNetwork != null ? "created" : "missing") + "; UI scenes: "
            + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Transform>()
                .Where(t => t.parent != null && t.parent.name == "UICamera").Select(t => t.name)));

        string line;
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            Input.HeldFinger = null;   // the finger of the last click lifts
            UICamera.pressedObject = null;
            Do(line);
            if (!EngineLoop.QuitRequested)
                EngineLoop.Run(StepSeconds);
        }
        if (!EngineLoop.QuitRequested)
            Application.Quit();
    }

    static void Do(string line)
    {
        string[] words = line.Split(new[] { ' ' }, line.StartsWith("click ") ? int.MaxValue : 3, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "open":
                Type type = typeof(GameMain).Assembly.GetTypes().FirstOrDefault(t => t.Name == arg || t.FullName == arg);
                if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type))
                    Console.WriteLine("no screen script named " + arg);
                else
                    EngineLoop.OpenPrefab(type);
                break;
            case "click":
                if (words.Length > 2 && CallStatic(arg, words[2], words.Skip(3).ToArray()))
                    break;
                if (words.Length > 2)
                    Call(GameObject.Find(arg), words[2], words.Skip(3).ToArray());
                else
                    GameObject.Find(arg).SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                break;
            case "type":
                GameObject.Find(arg).GetComponent<UIInput>().value = words.Length > 2 ? words[2] : "";
                break;
            case "show":
                if (arg == null)
                    foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
                        Show(root, 0);
                else
                    Show(GameObject.Find(arg).transform, 0);
                break;
            case "wait":
                EngineLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("commands: open, click, type, show, wait, quit");
                break;
        }
    }

    /// <summary>Calls the method of that name on the object's scripts that takes as many values as given (or more,
    /// the rest left empty), each value made into its parameter's type.</summary>
    static void Call(GameObject target, string method, string[] values)
    {
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo found = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.Name == method && m.GetParameters().Length >= values.Length)
                .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            if (found == null)
                continue;
            ParameterInfo[] parameters = found.GetParameters();
            object[] args = parameters.Select((p, i) => i < values.Length ? Value(values[i], p.ParameterType)
                : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            // the button that the prefab's wiring passes is under finger 0, held through this line's frames (a plain
            // click arrives as NGUI sends OnClick, when the finger lifts)
            UICamera.pressedObject = args.OfType<GameObject>().Concat(args.OfType<Component>().Select(c => c.gameObject)).FirstOrDefault();
            Input.HeldFinger = UICamera.pressedObject != null ? 0 : (int?)null;
            try
            {
                System.Collections.IEnumerator routine = found.Invoke(script, args) as System.Collections.IEnumerator;
                if (routine != null)
                    script.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return;
        }
        Console.WriteLine("no script of " + target.name + " has a method " + method + " for " + values.Length + " values");
    }

    /// <summary>Calls the static method of the game's class of that name that takes as many values as given, each made
    /// into its parameter's type (a button whose prefab wired it to a static member, which no script of the game calls,
    /// or a touch on the ground its point; the class may be a screen script, such as UILotteryGlobal); false when no
    /// class of that name has it.</summary>
    static bool CallStatic(string typeName, string method, string[] values)
    {
        MethodInfo found = typeof(GameMain).Assembly.GetTypes().Where(t => t.Name == typeName)
            .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public))
            .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == values.Length);
        if (found == null)
            return false;
        found.Invoke(null, found.GetParameters().Select((p, i) => Value(values[i], p.ParameterType)).ToArray());
        return true;
    }

    static object Value(string text, Type type)
    {
        if (type == typeof(GameObject))
            return GameObject.Find(text);
        if (typeof(Component).IsAssignableFrom(type))
            return GameObject.Find(text).GetComponent(type);
        if (type.IsEnum)
            return Enum.Parse(type, text);
        if (type == typeof(Vector3))
        {
            float[] xyz = text.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        return type == typeof(string) ? text : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Show(Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        // GetComponents, not GetComponent: a blank placeholder would answer GetComponent by adding the part.
        UILabel label = t.GetComponents<UILabel>().FirstOrDefault();
        UIInput input = t.GetComponents<UIInput>().FirstOrDefault();
        string text = label != null ? "  \"" + label.text + "\"" : input != null ? "  [" + input.value + "]" : "";
        // and each sound source's clip, and whether it plays
        foreach (AudioSource audio in t.GetComponents<AudioSource>().Where(a => a.clip != null))
            text += "  (" + audio.clip.name + (audio.isPlaying ? ", playing" : "") + ")";
        Console.WriteLine(new string(' ', depth * 2) + t.name + text);
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), depth + 1);
    }
}
