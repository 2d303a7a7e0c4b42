// The host's part of the game: starts the game server stand-in, builds the boot scene (or a named
// sample's scene), runs the player loop, and takes typed lines as the device's touch screen and
// keyboard: tap <object path or GUI control text>, drag <object path> <dx> (a finger from the
// object moved dx pixels sideways), wait <seconds>, type <text> (then Enter), type-cancel, screen
// (the active objects, with their labels' texts, and the GUI controls), quit.
using System;
using System.Globalization;
using EVDANO.Renrelia;
using GarriNex;
using TelteLor.UI;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        RenreliaPlugin.Platform.Install();
        OutsideSdks.Sdks.Install();
        // The platform member the device is signed in as: the seed's first, or --member <no>.
        int member = Array.IndexOf(args, "--member");
        RenreliaPlugin.Platform.S.DeviceMemberNo = member >= 0 ? long.Parse(args[member + 1]) : 4100000101L;
        GameServer.Server server = GameServer.Server.Start();
        RenreliaPlugin.Platform.S.ServerAddressOverrides["GAMESVR"] = server.Address;
        Console.WriteLine("game server stand-in on " + server.Address);
        // A sample named (a component class, e.g. SampleScript): its scene instead of the game's.
        string sample = Array.Find(args, a => !a.StartsWith("--") && (member < 0 || a != args[member + 1]));
        if (sample != null) Boot.BuildSampleScene(sample);
        else Play();
        Console.WriteLine("ready: tap <object path | GUI control text> | drag <object path> <dx> | wait <seconds> | type <text> | type-cancel | screen | quit");
        string line;
        while ((line = Console.ReadLine()) != null && !Application.quitRequested)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "": break;
                case "quit": return;
                case "wait":
                    float seconds = float.Parse(arg, CultureInfo.InvariantCulture);
                    float until = Time.time + seconds;
                    // Frame by frame with a breath between, so the servers' answers (their own threads) come in.
                    while (Time.time < until)
                    {
                        Engine.Step();
                        System.Threading.Thread.Sleep(1);
                    }
                    break;
                case "tap": Tap(arg, 0f); break;
                case "drag":
                    int cut = arg.LastIndexOf(' ');
                    Tap(arg.Substring(0, cut), float.Parse(arg.Substring(cut + 1), CultureInfo.InvariantCulture));
                    break;
                case "type": Type(arg, KeyCode.Return); break;
                case "type-cancel": Type("", KeyCode.Escape); break;
                case "screen": Screen(); break;
                default: Console.WriteLine("unknown: " + line); break;
            }
        }
    }

    /// <summary>The game: the boot scene, the platform login, then the game server login.</summary>
    static void Play()
    {
        Boot.BuildScene();
        Engine.RunUntil(() => AppControl.instance.IsPlatformLoginSuccess(), 600);
        // The game server answers on its own threads: the loop runs on in real time until the login ends.
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (!AppControl.instance.IsServerLoginSuccess() && clock.Elapsed.TotalSeconds < 30)
        {
            Engine.Step();
            System.Threading.Thread.Sleep(1);
        }
        A.agv user = A.ahb.kxx().sws();
        if (AppControl.instance.IsServerLoginSuccess())
            Console.WriteLine("game server: account " + user.account_id + ":" + user.account_type + ", user " + user.user_uid
                + (user.svf() != null ? ", character " + user.svf().qzo() + " (level " + user.svf().qza() + ", energy " + user.svf().energy + ")" : ", no character") + ", gold " + user.kbv() + ", cash " + user.cash);
        else
            Console.WriteLine("game server: login failed");
        Engine.Step(10);
    }

    /// <summary>A touch on the object (down on one frame, up on the next, dx pixels to the side), else on the GUI control of that text.</summary>
    static void Tap(string path, float dx)
    {
        GameObject go = GameObject.Find(path);
        if (go == null && GUI.InjectPress(path))
        {
            Engine.Step(3);
            return;
        }
        if (go == null)
        {
            Console.WriteLine("no active object " + path);
            return;
        }
        // Through the main camera onto the object's collider, as a finger lands on it.
        Collider col = go.GetComponent<Collider>();
        Vector3 p = col != null ? col.bounds.center : go.transform.position;
        if (Camera.main != null) p = Camera.main.WorldToScreenPoint(p);
        Input.InjectTouches(new Touch { position = p, phase = TouchPhase.Began, tapCount = 1 });
        Input.InjectTouches(new Touch { position = p + new Vector3(dx, 0f), phase = TouchPhase.Ended, tapCount = 1 });
        Engine.Step(3);
    }

    /// <summary>Text typed on the device's keyboard (the open touch keyboard, else the focused field), then the key.</summary>
    static void Type(string text, KeyCode key)
    {
        Input.InjectText(text);
        Input.InjectKeyDown(key);
        Engine.Step(3);
    }

    static void Screen()
    {
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            if (go.transform.parent == null) Print(go.transform, 0);
        if (GUI.Controls.Count == 0) return;
        Console.WriteLine("OnGUI");
        foreach (GUIControl c in GUI.Controls) Console.WriteLine("  " + c.kind + " \"" + c.text + "\"");
    }

    static void Print(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf) return;
        TextLabel label = t.GetComponent<TextLabel>();
        Console.WriteLine(new string(' ', depth * 2) + t.name + (label != null && label.enabled ? " \"" + label.text + "\"" : ""));
        foreach (Transform child in t) Print(child, depth + 1);
    }
}

/// <summary>The objects the first scene holds, with their inspector values.</summary>
public static class Boot
{
    public static void BuildScene()
    {
        BuildPlugin();
        new GameObject("GameAnalyticsUnityPlugin").AddComponent<Toast.Analytics.GameAnalyticsUnityPluginController>();
        new GameObject("AppControl").AddComponent<AppControl>();
    }

    /// <summary>
    /// A sample's scene: the platform plugin controller and one object holding the sample's
    /// component (the platform samples: the sample app's main screen, which opens the UI sample).
    /// </summary>
    public static void BuildSampleScene(string sample)
    {
        BuildPlugin();
        Type type = Array.Find(typeof(AppControl).Assembly.GetTypes(), t => t.Name == sample && typeof(MonoBehaviour).IsAssignableFrom(t));
        if (type == null) throw new ArgumentException("no sample class " + sample);
        GameObject go = new GameObject(sample);
        if (type == typeof(RENRELIAUiExample) || type == typeof(RENRELIAExample))
        {
            go.AddComponent<RENRELIAExample>();
            go.AddComponent<RENRELIAUiExample>();
        }
        else go.AddComponent(type);
        Engine.Step(10);
    }

    static void BuildPlugin()
    {
        GameObject plugin = new GameObject("RENRELIAUnityPlugin");
        plugin.SetActive(false);
        RENRELIAUnityPluginController controller = plugin.AddComponent<RENRELIAUnityPluginController>();
        controller.gameNo = 5337;
        controller.launchingZone = RENRELIALaunchingZoneType.REAL_KR;
        controller.gameId = "GARRINEX";
        controller.gameVersion = "1.0.0";
        controller.logLevel = LogLevelType.INFO;
        plugin.SetActive(true);
    }
}
