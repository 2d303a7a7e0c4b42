// The host's part of the game: starts the game server stand-in, builds the boot scene (or a named
// sample's scene), runs the player loop, and takes typed lines as the device's touch screen and
// keyboard: tap <object path, GUI control text or a shown web page's link text>, drag <object path> <dx> [<dy>] (a finger from the
// object moved dx pixels sideways, dy up), wait <seconds>, type <text> (then Enter), type-cancel,
// screen (the active objects, with their labels' texts, the shown web pages' links and the GUI controls), quit. A path's part
// is a name, name#n (the n-th active sibling of that name, as screen lists them) or *#n (the n-th
// active sibling of any name).
using System;
using System.Collections.Generic;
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
        long memberNo = 4100000101L;
        if (member >= 0 && (member + 1 == args.Length || !long.TryParse(args[member + 1], out memberNo)))
        {
            Console.WriteLine("--member takes a member number, e.g. --member 4100000106");
            return;
        }
        RenreliaPlugin.Platform.S.DeviceMemberNo = memberNo;
        GameServer.Server server = GameServer.Server.Start();
        RenreliaPlugin.Platform.S.ServerAddressOverrides["GAMESVR"] = server.Address;
        // The asset server stand-in serves the pictures: the notices' and the members' (the platform's MFS).
        RenreliaPlugin.Platform.S.ServerAddressOverrides["MFS"] = server.State.AssetAddress = AssetServer.Server.Start().Address;
        Console.WriteLine("game server stand-in on " + server.Address);
        // A sample named (SampleScript, RENRELIAUiExample or RENRELIAExample, SampleWebView): its scene instead of the game's.
        string sample = Array.Find(args, a => !a.StartsWith("--") && (member < 0 || a != args[member + 1]));
        if (sample == null) Play();
        else if (!Boot.BuildSampleScene(sample)) return;
        Console.WriteLine("ready: tap <object path | GUI control text | web page link text> | drag <object path> <dx> [<dy>] | wait <seconds> | type <text> | type-cancel | screen | quit");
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
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    {
                        Console.WriteLine("wait takes a number of seconds: " + line);
                        break;
                    }
                    float until = Time.time + seconds;
                    // Frame by frame with a breath between, so the servers' answers (their own threads) come in.
                    while (Time.time < until)
                    {
                        Engine.Step();
                        System.Threading.Thread.Sleep(1);
                    }
                    break;
                case "tap": Tap(arg, Vector3.zero); break;
                case "drag":
                    // The path, then dx and an optional dy.
                    string[] d = arg.Split(' ');
                    float y = 0f;
                    bool dy = d.Length > 2 && float.TryParse(d[d.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
                        && float.TryParse(d[d.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out _);
                    int n = dy ? 2 : 1;
                    if (d.Length <= n || !float.TryParse(d[d.Length - n], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
                    {
                        Console.WriteLine("drag takes <object path> <dx> [<dy>]: " + line);
                        break;
                    }
                    Tap(string.Join(" ", d, 0, d.Length - n), new Vector3(x, dy ? y : 0f));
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
        A.GameSession user = A.GameServerClient.GetInstance().GetSession();
        if (AppControl.instance.IsServerLoginSuccess())
            Console.WriteLine("game server: account " + user.account_id + ":" + user.account_type + ", user " + user.user_uid
                + (user.GetCurrentCharacter() != null ? ", character " + user.GetCurrentCharacter().GetPcUid() + " (level " + user.GetCurrentCharacter().GetLevel() + ", energy " + user.GetCurrentCharacter().energy + ")" : ", no character") + ", gold " + user.GetGold() + ", cash " + user.cash);
        else
            Console.WriteLine("game server: login failed");
        Engine.Step(10);
    }

    /// <summary>
    /// A touch on the object (down on one frame, moved by d over the next frames, up), else on the
    /// GUI control of that text.
    /// </summary>
    static void Tap(string path, Vector3 d)
    {
        GameObject go = Find(path);
        if (go == null && (GUI.InjectPress(path) || OutsideSdks.CustomWebView.Touch(path)))
        {
            Engine.Step(3);
            return;
        }
        if (go == null)
        {
            Console.WriteLine("no active object " + path);
            return;
        }
        // A UI kit button is clicked by the event system.
        UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
        if (button != null)
        {
            button.onClick.Invoke();
            Engine.Step(3);
            return;
        }
        // Through the main camera onto the object's collider, as a finger lands on it.
        Collider col = go.GetComponent<Collider>();
        Vector3 p = col != null ? col.bounds.center : go.transform.position;
        if (Camera.main != null) p = Camera.main.WorldToScreenPoint(p);
        Input.InjectTouches(new Touch { position = p, phase = TouchPhase.Began, tapCount = 1 });
        int steps = d == Vector3.zero ? 0 : 5;
        for (int i = 1; i <= steps; i++)
            Input.InjectTouches(new Touch { position = p + d * i / steps, deltaPosition = d / steps, phase = TouchPhase.Moved, tapCount = 1 });
        Input.InjectTouches(new Touch { position = p + d, phase = TouchPhase.Ended, tapCount = 1 });
        Engine.Step(steps + 3);
    }

    /// <summary>The active object at the path (its parts as screen lists them; see the top).</summary>
    static GameObject Find(string path)
    {
        bool rooted = path.StartsWith("/");
        string[] parts = path.Trim('/').Split('/');
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            Transform t = go.transform;
            bool match = Matches(t, parts[parts.Length - 1]);
            for (int i = parts.Length - 2; i >= 0 && match; i--)
            {
                t = t.parent;
                match = t != null && Matches(t, parts[i]);
            }
            if (match && (!rooted || t.parent == null)) return go;
        }
        return null;
    }

    static bool Matches(Transform t, string part)
    {
        int hash = part.LastIndexOf('#');
        string name = hash >= 0 ? part.Substring(0, hash) : part;
        if (name != "*" && name != t.name) return false;
        int n = hash >= 0 && int.TryParse(part.Substring(hash + 1), out int k) ? k : 1;
        List<Transform> same = Siblings(t).FindAll(s => name == "*" || s.name == t.name);
        return same.IndexOf(t) == n - 1;
    }

    /// <summary>The object's active siblings, itself among them, in order.</summary>
    static List<Transform> Siblings(Transform t)
    {
        List<Transform> list = new List<Transform>();
        if (t.parent != null)
            foreach (Transform s in t.parent) { if (s.gameObject.activeSelf) list.Add(s); }
        else
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>()) { if (go.transform.parent == null) list.Add(go.transform); }
        return list;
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
        foreach (OutsideSdks.CustomWebView v in OutsideSdks.CustomWebView.Views)
        {
            if (!v.Visible) continue;
            Console.WriteLine("web view " + (v.Url ?? "page data") + (v.Error != null ? " (can't be read: " + v.Error + ")" : ""));
            foreach (string link in v.Links()) Console.WriteLine("  link \"" + link + "\"");
        }
        if (GUI.Controls.Count == 0) return;
        Console.WriteLine("OnGUI");
        foreach (GUIControl c in GUI.Controls) Console.WriteLine("  " + c.kind + " \"" + c.text + "\"");
    }

    static readonly System.Reflection.FieldInfo textBlocks = typeof(TextLabel).GetField("text_blocks", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

    /// <summary>An active object as a line: its name (name#n where active siblings share it) and the text its label shows.</summary>
    static void Print(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf) return;
        List<Transform> same = Siblings(t).FindAll(s => s.name == t.name);
        string name = same.Count > 1 ? t.name + "#" + (same.IndexOf(t) + 1) : t.name;
        TextLabel label = t.GetComponent<TextLabel>();
        string text = null;
        if (label != null && label.enabled)
        {
            // Text set as blocks (SetTextBlocks) shows the blocks, else the plain text.
            TextLabel.TextBlock[] blocks = (TextLabel.TextBlock[])textBlocks.GetValue(label);
            text = blocks != null ? string.Concat(Array.ConvertAll(blocks, b => b.text)) : label.text;
        }
        UnityEngine.UI.Text uiText = t.GetComponent<UnityEngine.UI.Text>();
        if (uiText != null && uiText.enabled) text = uiText.text;
        Console.WriteLine(new string(' ', depth * 2) + name + (text != null ? " \"" + text + "\"" : ""));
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
    /// component (the platform samples: the sample app's main screen, which opens the UI sample;
    /// the web view sample: its web view, its text and a button for each of its handlers, its
    /// pages beside the program). False, with a line, for a name that is no sample class.
    /// </summary>
    public static bool BuildSampleScene(string sample)
    {
        Type type = Array.Find(new[] { typeof(Toast.LogNCrash.SampleScript), typeof(RENRELIAUiExample), typeof(RENRELIAExample), typeof(SampleWebView) }, t => t.Name == sample);
        if (type == null)
        {
            Console.WriteLine("no sample class " + sample);
            return false;
        }
        BuildPlugin();
        GameObject go = new GameObject(sample);
        if (type == typeof(RENRELIAUiExample) || type == typeof(RENRELIAExample))
        {
            go.AddComponent<RENRELIAExample>();
            go.AddComponent<RENRELIAUiExample>();
        }
        else if (type == typeof(SampleWebView))
        {
            SampleWebView.sample_root = new Uri(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "web_sample")).AbsoluteUri;
            go.AddComponent<CustomWebView>();
            SampleWebView web = go.AddComponent<SampleWebView>();
            web.text = new GameObject("text").AddComponent<UnityEngine.UI.Text>();
            web.text.transform.SetParent(go.transform, false);
            foreach (string handler in new[] { "OnUrlClicked", "OnDataClicked", "OnClose" })
            {
                GameObject b = new GameObject(handler);
                b.transform.SetParent(go.transform, false);
                b.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => go.SendMessage(handler));
            }
        }
        else go.AddComponent(type);
        Engine.Step(10);
        return true;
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
