// The host example: does Unity's part for the game's scripts. It builds the scenes (Scenes.cs),
// runs the frames, and reads one command a line from standard input as the player's input,
// printing what changes after each. Commands (an object is a name or a path such as
// People/CivilianA(Clone)#2/AttackRange; * matches any text, #k takes the k-th match):
//   wait SECONDS               let game frames run for that long
//   press OBJECT HANDLER       a UI button's On Click: calls the handler on the object's scripts
//   key KEY                    press a key (Escape, Android's back button) for one frame
//   move OBJECT X Y Z          place an object
//   touch A B / leave A B      B enters / exits A's trigger (both get the message, as in Unity)
//   collide A B                A and B collide
//                              (B as +PREFAB: a fresh copy of that prefab, such as +Bullet)
//   set OBJECT COMPONENT.FIELD VALUE
//   show OBJECT                active or not, position, text, clip and animation playing
// Each command but show and key runs one frame after it; end of input or the game's quit ends.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Opsive.ThirdPersonController;
using UnityEngine;
using UnityEngine.PlayerLoop;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Console = System.Console;
using Object = UnityEngine.Object;

public static class Host
{
    public static int Main()
    {
        Start();
        string line;
        while (Application.isPlaying && (line = Console.ReadLine()) != null)
            Execute(line);
        return 0;
    }

    /// <summary>Starts the game afresh: loads scene 0 and runs its first frame.</summary>
    public static void Start()
    {
        Frames.Reset();
        SceneManager.sceneLoaded -= Scenes.Build;
        SceneManager.sceneLoaded += Scenes.Build;
        var before = Snapshot();
        var loads = Scenes.loads;
        SceneManager.LoadScene(0);
        Frames.Step();
        PrintChanges(before, loads);
    }

    class HostError : System.Exception
    {
        public HostError(string message) : base(message) { }
    }

    public static void Execute(string line)
    {
        var w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            Console.WriteLine(line);
            return;
        }
        Console.WriteLine("> " + line);
        var before = Snapshot();
        var loads = Scenes.loads;
        try
        {
            Run(w);
        }
        catch (HostError e)
        {
            Console.WriteLine("  " + e.Message);
        }
        catch (System.Exception e) when (e is System.IndexOutOfRangeException || e is System.FormatException || e is System.ArgumentException)
        {
            Console.WriteLine("  cannot read that command: " + e.Message);
        }
        PrintChanges(before, loads);
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                for (int i = (int)System.MathF.Round(Number(w[1]) / Time.unscaledDeltaTime); i > 0 && Application.isPlaying; i--)
                    Frames.Step();
                return;
            case "key":
                Frames.Step(System.Enum.Parse<KeyCode>(w[1]));
                return;
            case "show":
                Show(Find(w[1]));
                return;
            case "press":
                Find(w[1]).SendMessage(w[2]);
                break;
            case "move":
                Find(w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
                break;
            case "touch":
                Touch(w[1], w[2], "OnTriggerEnter");
                break;
            case "leave":
                Touch(w[1], w[2], "OnTriggerExit");
                break;
            case "collide":
                Touch(w[1], w[2], "OnCollisionEnter");
                break;
            case "set":
                Set(Find(w[1]), w[2].Split('.'), w[3]);
                break;
            default:
                throw new HostError("no such command: " + w[0]);
        }
        if (Application.isPlaying)
            Frames.Step();
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Touch(string first, string second, string message)
    {
        var a = Find(first);
        var b = second.StartsWith("+")
            ? Object.Instantiate(Find("Prefabs/" + second.Substring(1)), a.transform.position, a.transform.rotation)
            : Find(second);
        try
        {
            foreach (var go in new[] { a, b })
                if (go.GetComponent<Collider>() == null)
                    throw new HostError(go.name + " has no collider");
            foreach (var (to, from) in new[] { (a, b), (b, a) })
            {
                object argument = message == "OnCollisionEnter" ? new Collision(from) : from.GetComponent<Collider>();
                to.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
        }
        finally
        {
            if (second.StartsWith("+"))
                Object.Destroy(b);
        }
    }

    static void Set(GameObject go, string[] member, string value)
    {
        var component = go.GetComponent(member[0]) ?? throw new HostError(go.name + " has no " + member[0]);
        var field = component.GetType().GetField(member[1]) ?? throw new HostError(member[0] + " has no field " + member[1]);
        field.SetValue(component, System.Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
    }

    static void Show(GameObject go)
    {
        var s = PathOf(go) + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", at " + go.transform.position;
        if (go.GetComponent<Text>() is Text text)
            s += ", text \"" + text.text + "\"";
        if (go.GetComponent<AudioSource>() is AudioSource audio)
            s += audio.isPlaying ? ", playing " + audio.clip.name : ", silent";
        if (go.GetComponent<Animation>() is Animation animation)
            s += ", animation " + (animation.enabled ? animation.playing ?? "none" : "off");
        if (go.GetComponent<CivilianLogic>() is CivilianLogic civilian)
            s += ", health " + civilian.health;
        Console.WriteLine("  " + s);
    }

    /// <summary>Finds an object by name or path, active objects first; * matches any text and
    /// #k takes the k-th match.</summary>
    public static GameObject Find(string path)
    {
        IEnumerable<GameObject> candidates = Frames.Objects.OrderBy(o => !o.activeInHierarchy);
        GameObject found = null;
        foreach (var part in path.Split('/'))
        {
            var name = part.Split('#');
            var pattern = "^" + Regex.Escape(name[0]).Replace("\\*", ".*") + "$";
            found = candidates.Where(o => Regex.IsMatch(o.name, pattern)).Skip(name.Length > 1 ? int.Parse(name[1]) - 1 : 0).FirstOrDefault()
                ?? throw new HostError("nothing here is named " + path);
            candidates = found.transform.Cast<Transform>().Select(t => t.gameObject);
        }
        return found;
    }

    static string PathOf(GameObject go) => go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

    // What a player sees: the time scale, the saved cash, UI objects shown or hidden, texts, sounds, the
    // player's health, and how many copies of each spawned object there are.
    static Dictionary<string, string> Snapshot()
    {
        var s = new Dictionary<string, string>
        {
            ["time scale"] = Time.timeScale.ToString(CultureInfo.InvariantCulture),
            ["saved cash"] = PlayerPrefs.GetInt("playerCash").ToString(),
        };
        foreach (var go in Frames.Objects)
        {
            var path = PathOf(go);
            if (path.StartsWith("Prefabs") || path.Contains("(Clone)/"))
                continue;
            if (go.name.EndsWith("(Clone)"))
                s[path] = (s.TryGetValue(path, out var n) ? int.Parse(n) + 1 : 1).ToString();
            else if (go.GetComponent<Text>() is Text text && text.text != null)
                s[path] = (go.activeInHierarchy ? "shown, \"" : "hidden, \"") + text.text + "\"";
            else if (go.GetComponent<Image>() || Regex.IsMatch(go.name, "(Canvas|Button|Camera)$"))
                s[path] = go.activeInHierarchy ? "shown" : "hidden";
            if (go.GetComponent<AudioSource>() is AudioSource audio)
                s[path] = audio.isPlaying ? "plays " + audio.clip.name : "silent";
            if (go.GetComponent<CharacterHealth>() is CharacterHealth health)
                s[path] = "health " + health.health;
        }
        return s;
    }

    /// <summary>Prints what differs from before; after a scene load, not what the old scene had.</summary>
    static void PrintChanges(Dictionary<string, string> before, int loads)
    {
        var after = Snapshot();
        foreach (var p in after)
            if (!before.TryGetValue(p.Key, out var v) || v != p.Value)
                Console.WriteLine("  " + p.Key + ": " + p.Value);
        if (Scenes.loads == loads)
            foreach (var p in before)
                if (!after.ContainsKey(p.Key))
                    Console.WriteLine("  " + p.Key + ": gone");
    }
}
