// The host's (engine's) part of starting the game: runs the frames, turns the script's commands into
// the frames' input (mouse, touches, keys, button clicks) and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Run drops a trailing # comment, dispatches on the first word and prints "bad command" for an
/// unparsable number or a missing word. The mouse field is the pointer that each built frame
/// carries. Tap projects the world point (x, 0, z) to the screen, then spends one frame pressed and
/// one released. Drag starts at the centre and splits the offset evenly, so 120 pixels over 1
/// second is 60 Moved frames of 2. Wait counts 60 frames a second. Press and type act on active
/// objects, then run one frame, or two after a scene load.
/// </summary>
public class Runner
{
    private Vector3 mouse;

    // Starts LoadApp and runs frames until the scene it goes on to has been built and run a frame.
    public void Start()
    {
        Engine.LoadScene("LoadApp");
        int loads = Scenes.Loads;
        for (int i = 0; i < 600 && Scenes.Loads == loads; i++) Frame(Input());
        Frame(Input());
    }

    // Runs one command; false after quit.
    public bool Run(string line)
    {
        int hash = line.IndexOf('#');
        line = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        string rest = line.Substring(w[0].Length).Trim();
        try
        {
            switch (w[0])
            {
                case "wait": Frames((int)Math.Round(Num(w[1]) * 60)); break;
                case "tap": Tap(w[1], w[2], w.Length > 3 && w[3] == "shift"); break;
                case "drag": Drag(Num(w[1]), Num(w[2]), Num(w[3])); break;
                case "key": Key(w[1]); break;
                case "press": Press(rest); break;
                case "type": Type(w[1], rest.Substring(w[1].Length).Trim()); break;
                case "screen": Screen.width = int.Parse(w[1]); Screen.height = int.Parse(w[2]); break;
                case "show": Show(); break;
                case "quit": return false;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("bad command: " + line);
        }
        return true;
    }

    private void Tap(string x, string z, bool shift)
    {
        Camera cam = Camera.main;
        Vector3 p = cam == null ? new Vector3(-1, -1, 0) : cam.WorldToScreenPoint(new Vector3(Num(x), 0, Num(z)));
        if (p.x < 0 || p.y < 0 || p.x >= Screen.width || p.y >= Screen.height)
        {
            Console.WriteLine("tap " + x + " " + z + ": off screen");
            return;
        }
        mouse = new Vector3(p.x, p.y, 0);
        Engine.FrameInput down = Input(TouchPhase.Began, Vector2.zero, shift);
        down.mouseDown = true;
        Frame(down);
        Engine.FrameInput up = Input(TouchPhase.Ended, Vector2.zero, shift);
        up.mouseUp = true;
        Frame(up);
    }

    // One finger from the screen's centre: a Began frame, Moved frames sharing DX, DY, an Ended frame.
    private void Drag(float dx, float dy, float seconds)
    {
        int n = Math.Max(1, (int)Math.Round(seconds * 60));
        mouse = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Engine.FrameInput f = Input(TouchPhase.Began, Vector2.zero, false);
        f.mouseDown = true;
        Frame(f);
        Vector2 d = new Vector2(dx / n, dy / n);
        for (int i = 0; i < n; i++)
        {
            mouse = new Vector3(mouse.x + d.x, mouse.y + d.y, 0);
            Frame(Input(TouchPhase.Moved, d, false));
        }
        f = Input(TouchPhase.Ended, Vector2.zero, false);
        f.mouseUp = true;
        Frame(f);
    }

    // Held for a frame, then released.
    private void Key(string name)
    {
        KeyCode key;
        if (!Enum.TryParse(name, true, out key))
        {
            Console.WriteLine("key " + name + ": no such key");
            return;
        }
        Engine.FrameInput held = Input();
        held.keysHeld.Add(key);
        Frame(held);
        Engine.FrameInput up = Input();
        up.keysUp.Add(key);
        Frame(up);
    }

    // Clicks the first active button named NAME or reading NAME; an active button on it (a lock icon) takes the click.
    private void Press(string name)
    {
        Button button = null;
        foreach (GameObject go in Live())
        {
            Button b = go.GetComponent<Button>();
            if (b != null && (go.name == name || TextOf(go.transform) == name))
            {
                button = ChildButton(go.transform) ?? b;
                break;
            }
        }
        if (button == null)
        {
            Console.WriteLine("press " + name + ": no such button");
            return;
        }
        button.onClick.Invoke();
        After();
    }

    private void Type(string name, string text)
    {
        foreach (GameObject go in Live())
        {
            InputField field = go.GetComponent<InputField>();
            if (field != null && go.name == name)
            {
                field.text = text;
                After();
                return;
            }
        }
        Console.WriteLine("type " + name + ": no such input field");
    }

    private void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        List<GameObject> live = Live();
        foreach (GameObject go in live)
        {
            Text t = go.GetComponent<Text>();
            if (t != null) Console.WriteLine("text " + go.name + ": " + t.text);
        }
        foreach (GameObject go in live)
        {
            InputField f = go.GetComponent<InputField>();
            if (f != null) Console.WriteLine("input " + go.name + ": " + f.text);
        }
        foreach (GameObject go in live)
        {
            if (go.GetComponent<Button>() == null) continue;
            string t = TextOf(go.transform);
            Transform owner = OwnerButton(go.transform.parent);
            Console.WriteLine("button " + go.name + (t != null ? " (" + t + ")" : "") + (owner != null ? " on " + Label(owner) : ""));
        }
        foreach (GameObject go in live)
        {
            StarsForLevel s = go.GetComponent<StarsForLevel>();
            if (s == null) continue;
            int n = 0;
            foreach (GameObject star in (GameObject[])Scenes.Get(s, "stars")) if (star.activeSelf) n++;
            Transform owner = OwnerButton(go.transform);
            Console.WriteLine("stars " + (owner != null ? Label(owner) : go.name) + ": " + n);
        }
        foreach (GameObject go in live)
        {
            InvasionUnit u = go.GetComponent<InvasionUnit>();
            if (u == null) continue;
            Console.WriteLine("unit " + u.UnitTypeVal + " at " + XZ(go) + " health " + Health(Scenes.Get(u, "healthBar"))
                + (u.IsDead ? " dead" : " alive") + (u.UnitComponent.selectionVisual.activeSelf ? " selected" : ""));
        }
        foreach (GameObject go in live)
        {
            Building b = go.GetComponent<Building>();
            if (b == null) continue;
            Console.WriteLine("building " + b.Type + " player " + b.PlayerNum + " at " + XZ(go) + " health "
                + Health(Scenes.Get(b, "healthBar")) + (b.selectionVisual.activeSelf ? " selected" : ""));
        }
        foreach (GameObject go in live)
            if (go.GetComponent<MoveVisual>() != null) Console.WriteLine("marker at " + XZ(go));
        Camera cam = Camera.main;
        if (cam != null)
        {
            Vector3 p = cam.transform.position;
            Console.WriteLine("camera at (" + N(p.x) + ", " + N(p.y) + ", " + N(p.z) + ") size " + N(cam.orthographicSize));
        }
    }

    private static string Health(object bar)
    {
        HealthBar h = (HealthBar)bar;
        float v = h.fill.transform.localScale.y / h.bg.transform.localScale.y;
        return v.ToString("0.00", CultureInfo.InvariantCulture);
    }

    private static string XZ(GameObject go)
    {
        Vector3 p = go.transform.position;
        return "(" + N(p.x) + ", " + N(p.z) + ")";
    }

    private static string N(float v)
    {
        return v.ToString("0.0#", CultureInfo.InvariantCulture);
    }

    // A button's text: a Text on it or on its children, not inside a button lying on it.
    private static string TextOf(Transform t)
    {
        Text text = FindText(t);
        return text != null ? text.text : null;
    }

    private static Text FindText(Transform t)
    {
        Text text = t.GetComponent<Text>();
        if (text != null && t.gameObject.activeInHierarchy) return text;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (c.GetComponent<Button>() != null) continue;
            text = FindText(c);
            if (text != null) return text;
        }
        return null;
    }

    private static Button ChildButton(Transform t)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            Button b = c.GetComponent<Button>();
            if (b != null && c.gameObject.activeInHierarchy) return b;
            b = ChildButton(c);
            if (b != null) return b;
        }
        return null;
    }

    private static Transform OwnerButton(Transform t)
    {
        for (; t != null; t = t.parent)
            if (t.GetComponent<Button>() != null) return t;
        return null;
    }

    private static string Label(Transform button)
    {
        return TextOf(button) ?? button.name;
    }

    private static List<GameObject> Live()
    {
        List<GameObject> live = new List<GameObject>();
        foreach (GameObject go in Engine.Objects)
            if (go.activeInHierarchy) live.Add(go);
        return live;
    }

    private Engine.FrameInput Input(TouchPhase? phase = null, Vector2 delta = default, bool shift = false)
    {
        Engine.FrameInput f = new Engine.FrameInput();
        f.mousePosition = mouse;
        if (shift) f.keysHeld.Add(KeyCode.LeftShift);
        if (phase != null)
            f.touches.Add(new Touch { position = new Vector2(mouse.x, mouse.y), deltaPosition = delta, phase = phase.Value });
        return f;
    }

    // The frame that shows a click's effects; a scene it loads gets its first frame too.
    private void After()
    {
        int loads = Scenes.Loads;
        Frame(Input());
        if (Scenes.Loads != loads) Frame(Input());
    }

    private void Frames(int n)
    {
        for (int i = 0; i < n; i++) Frame(Input());
    }

    private static void Frame(Engine.FrameInput input)
    {
        Engine.RunFrame(input);
    }

    private static float Num(string s)
    {
        return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}
