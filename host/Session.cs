// The console host: it does Unity's part for the game's scripts. It registers the scenes and the
// prefabs, loads scene 0 and runs frames on typed commands, printing what happens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Session
{
    readonly List<string> output = new List<string>();

    /// <summary>A fresh start of the program: a new world, scene 0 loaded. prefsPath is PlayerPrefs' file.</summary>
    public Session(string prefsPath = null)
    {
        if (prefsPath != null) PlayerPrefs.Path = prefsPath;
        PlayerPrefs.Reload();
        Engine.Reset();
        PhotonServer.Reset();
        PhotonServer.Prefabs.Clear();
        PhotonNetwork.PhotonServerSettings = new ServerSettings();
        Engine.Print = line => { output.Add(line); Console.WriteLine(line); };
        Scenes.Register();
        Engine.LoadSceneNow(0);
    }

    public bool Quit => Engine.QuitRequested;

    /// <summary>Runs commands one by one and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        output.Clear();
        foreach (var c in commands) if (!Quit) Execute(c);
        return string.Join("\n", output);
    }

    void Print(string line) => Engine.Print(line);

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public void Execute(string line)
    {
        var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#")) return;
        string arg = parts.Length > 1 ? parts[1] : null, rest = parts.Length > 2 ? parts[2] : "";
        try
        {
            switch (parts[0])
            {
                case "frames": Frames((int)Num(arg)); break;
                case "wait": Frames((int)Math.Round(Num(arg) * 60)); break;
                case "press": Input.Press(Key(arg)); break;
                case "hold": Input.Hold(Key(arg)); break;
                case "release": Input.Release(Key(arg)); break;
                case "axis":
                    var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Input.SetAxis(string.Join(" ", words[1..^1]), Num(words[^1]));
                    break;
                case "seed": UnityEngine.Random.InitState((int)Num(arg)); break;
                case "click": Click(arg + (rest == "" ? "" : " " + rest)); break;
                case "type": Type(arg, rest); break;
                case "slide": Find(arg).GetComponent<Slider>().value = Num(rest); break;
                case "join":
                    var p = PhotonServer.Join();
                    Print(p == null ? "join: no open room with space" : $"player {p.ActorNumber} joined the room");
                    break;
                case "remote":
                    if (arg == "spawn") OnlineScene.RemoteSpawn();
                    else if (arg == "hit") OnlineScene.RemoteHit(Num(rest));
                    else Print("remote spawn | remote hit N");
                    break;
                case "screen": Screen(); break;
                case "inspect": Inspect(arg + (rest == "" ? "" : " " + rest)); break;
                default: Print("unknown command: " + parts[0]); break;
            }
        }
        catch (Exception e)
        {
            Print($"{parts[0]}: {e.Message}");
        }
    }

    static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

    void Frames(int n)
    {
        for (int i = 0; i < n && !Quit; i++) Engine.Frame();
    }

    static IEnumerable<GameObject> Named(string name) =>
        Engine.Objects.Where(g => g.name == name).OrderByDescending(g => g.activeInHierarchy);

    static GameObject Find(string name) => Named(name).FirstOrDefault() ?? throw new ArgumentException("no object " + name);

    void Click(string name)
    {
        var button = Named(name).Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Button>())
            .FirstOrDefault(b => b != null && b.enabled && b.interactable);
        if (button == null) { Print($"click: no active button {name}"); return; }
        button.onClick.Invoke();
    }

    void Type(string name, string text)
    {
        var g = Named(name).FirstOrDefault(o => o.activeInHierarchy) ?? throw new ArgumentException("no active field " + name);
        if (g.GetComponent<TMP_InputField>() is TMP_InputField tmp) tmp.text = text;
        else g.GetComponent<InputField>().text = text;
    }

    void Screen()
    {
        Print($"scene {Engine.SceneIndex} | cursor {Cursor.lockState} | timeScale {Time.timeScale}");
        foreach (var g in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            foreach (var t in g.GetComponents<Text>().Where(t => t.enabled && t.text != "")) Print($"{g.name}: {t.text}");
            foreach (var t in g.GetComponents<TextMeshProUGUI>().Where(t => t.enabled && t.text != "")) Print($"{g.name}: {t.text}");
            foreach (var s in g.GetComponents<Slider>()) Print($"{g.name} = {s.value}");
        }
    }

    void Inspect(string name)
    {
        var g = Find(name);
        Print($"{g.name} (active {g.activeInHierarchy}, tag {g.tag}, position {g.transform.position})");
        foreach (var c in g.GetComponents<Component>())
        {
            var values = c.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .Where(f => !f.IsNotSerialized && (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string)))
                .Select(f => $"{f.Name.Replace("k__BackingField", "").Trim('<', '>')}={f.GetValue(c)}");
            if (c is Behaviour b) values = values.Prepend($"enabled={b.enabled}");
            Print($"  {c.GetType().Name}: {string.Join(", ", values)}");
        }
    }
}
