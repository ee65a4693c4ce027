/*
 * Parses one typed line into words and dispatches it to an action on the running scene: stepping
 * frames through Host, calling public methods, fields and properties by reflection, moving
 * objects, setting input, and printing values or the visible UI tree. Run checks the first word
 * against Usage and calls Execute. When Execute reports that the arguments do not fit, Run prints
 * the matching usage line; when an exception is thrown, Run unwraps it from reflection and prints
 * its message instead. Every command that runs frames ends with LoadPendingLevel, which rebuilds
 * the scene when a frame has asked for the "game" level. Objects are resolved through Find, text
 * is parsed with the invariant culture through TryFloat and TryConvert, and Show formats what get
 * reads.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The typed commands: run frames, click, move, press keys, set axes and fields, raise cheats and
/// show the screen. An object is named by a path "A/B/C".
/// </summary>
public static class Commands
{
    /// <summary>
    /// Seconds per frame as this file counts them: "seconds 1.5" runs round(1.5 / 0.02) = 75
    /// frames, and Move's default pace uses the same step.
    /// </summary>
    const float Step = 0.02f;
    /// <summary>
    /// Units per second for a move without a frame count; at 0.02 s a frame that is 0.1 units a
    /// frame, so a 3-unit move takes ceil(3 / 0.1) = 30 frames.
    /// </summary>
    const float WalkSpeed = 5f;

    /// <summary>
    /// Also the command table for Run: a first word is accepted only if an entry starts with that
    /// word and a space, or equals it, and that entry is what is printed when the arguments do not
    /// fit.
    /// </summary>
    public static readonly string[] Usage = {
        "frames N",
        "seconds S",
        "click <object> <Method> [arg]",
        "show <object>",
        "hide <object>",
        "move <object> x y z [frames]",
        "key <KeyCode>",
        "axis <name> <value>",
        "set <object> <Component> <field> <value>",
        "get <object> <Component> <field>",
        "cheat money N | cheat xp | cheat clear",
        "screen <object>",
        "net on|off",
        "help",
        "quit",
    };

    public static void Run(string line)
    {
        // A null separator array splits on any whitespace and empty entries are dropped, so runs
        // of spaces or tabs count as one break and a blank line yields no words.
        string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0)
            return;
        // Example: "cheat" matches "cheat money N | cheat xp | cheat clear", while "frame" matches
        // nothing, because an entry needs the whole first word followed by a space.
        string usage = Usage.FirstOrDefault(u => u.StartsWith(a[0] + " ") || u == a[0]);
        if (usage == null)
        {
            Console.WriteLine("? help");
            return;
        }
        try
        {
            // Execute returns false only for arguments of the wrong count or form; errors such as
            // an unknown object or component come back as exceptions and reach the catch below.
            if (!Execute(a))
                Console.WriteLine("? " + usage);
        }
        catch (Exception e)
        {
            // Calls made through reflection wrap the game's exception in
            // TargetInvocationException; peeling every layer prints the game's own message rather
            // than the wrapper's.
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Console.WriteLine(e.Message);
        }
    }

    // False when the arguments do not fit the command
    static bool Execute(string[] a)
    {
        int n;
        float f;
        switch (a[0])
        {
            case "frames":
                // Zero frames is allowed and then only runs the pending-level check.
                if (a.Length != 2 || !int.TryParse(a[1], out n) || n < 0) return false;
                Host.RunFrames(n);
                LoadPendingLevel();
                return true;
            case "seconds":
                if (a.Length != 2 || !TryFloat(a[1], out f) || f < 0) return false;
                // The float count is rounded to the nearest whole number of frames.
                Host.RunFrames((int)Math.Round(f / Step));
                LoadPendingLevel();
                return true;
            case "click":
                if (a.Length != 3 && a.Length != 4) return false;
                // The optional fourth word becomes the single argument; without it only methods
                // with no parameters are tried.
                Click(Find(a[1]), a[2], a.Length == 4 ? a[3] : null);
                return true;
            case "show":
            case "hide":
                if (a.Length != 2) return false;
                Find(a[1]).SetActive(a[0] == "show");
                return true;
            case "move":
                return Move(a);
            case "key":
                KeyCode key;
                // Key names parse case-insensitively against KeyCode, so "space" and "Space" both
                // work.
                if (a.Length != 2 || !Enum.TryParse(a[1], true, out key)) return false;
                Host.PressKey(key);
                Host.RunFrame();
                LoadPendingLevel();
                return true;
            case "axis":
                if (a.Length != 3 || !TryFloat(a[2], out f)) return false;
                CrossPlatformInputManager.SetAxis(a[1], f);
                return true;
            case "set":
            case "get":
                return SetGet(a);
            case "cheat":
                // money takes a signed integer, so a negative N is passed on as it is; any other
                // form prints the usage line.
                if (a.Length == 3 && a[1] == "money" && int.TryParse(a[2], out n)) LANRIDORCheatGUI.AddMoney(n);
                else if (a.Length == 2 && a[1] == "xp") LANRIDORCheatGUI.WinLevel();
                else if (a.Length == 2 && a[1] == "clear") LANRIDORCheatGUI.ClearPrefs();
                else return false;
                return true;
            case "screen":
                if (a.Length != 2) return false;
                GameObject shown = Find(a[1]);
                if (shown.activeInHierarchy)   // only what is on the screen
                    Screen(shown.transform, 0);
                return true;
            case "net":
                if (a.Length != 2 || (a[1] != "on" && a[1] != "off")) return false;
                // on means a local-network connection and off means none; no frame runs.
                Host.Reachability = a[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                return true;
            case "help":
                foreach (string u in Usage)
                    Console.WriteLine(u);
                return true;
        }
        // Words that are in Usage but have no case here, such as quit, land on this false and
        // print their usage line.
        return false;
    }

    /// <summary>
    /// After frames ran: Application.LoadLevel("game") builds the scene again (PlayerPrefs stay).
    /// </summary>
    public static void LoadPendingLevel()
    {
        // The request is consumed once: it is cleared before building, so the rebuild's own frame
        // leads to another load only if that frame sets a new request.
        string level = Host.PendingLevel;
        if (string.IsNullOrEmpty(level))
            return;
        Host.PendingLevel = null;
        // Only "game" is known; any other name is reported and dropped, and the current scene
        // stays.
        if (level == "game")
        {
            Host.ClearScene();
            Scene.Build();
            Host.RunFrame();   // as the start does after its first build
        }
        else
        {
            Console.WriteLine("No scene named " + level + " in this project");
        }
    }

    // ---- Objects ----

    /// <summary>
    /// "A/B/C": each segment is a child's exact name or, failing that, the start of one. The first
    /// segment looks at active scene objects first, then at any.
    /// </summary>
    public static GameObject Find(string path)
    {
        // Example: "Canvas/Game/Heal" finds Canvas, then its child Game, then HealthBar by prefix,
        // because no child is named exactly Heal.
        string[] parts = path.Split('/');
        GameObject go = GameObject.Find(parts[0]) ?? Host.FindAny(parts[0]);
        if (go == null)
        {
            var all = Host.SceneObjects.Where(o => o != null && o.name.StartsWith(parts[0], StringComparison.Ordinal)).ToList();
            // Reached only when both exact lookups fail; among prefix matches the first active one
            // wins, else the first of any, in SceneObjects order.
            go = all.FirstOrDefault(o => o.activeInHierarchy) ?? all.FirstOrDefault();
        }
        for (int i = 1; i < parts.Length && go != null; i++)
        {
            Transform t = go.transform;
            Transform child = null;
            // Two passes over direct children: an exact name anywhere beats an earlier prefix
            // match, and within a pass the first child in index order wins. An empty segment, as
            // in "A//B", prefix-matches the first child.
            for (int c = 0; c < t.childCount && child == null; c++)
                if (t.GetChild(c).name == parts[i]) child = t.GetChild(c);
            for (int c = 0; c < t.childCount && child == null; c++)
                if (t.GetChild(c).name.StartsWith(parts[i], StringComparison.Ordinal)) child = t.GetChild(c);
            // A failed segment sets go to null, which ends the loop and leads to the exception
            // that names the whole path.
            go = child != null ? child.gameObject : null;
        }
        if (go == null)
            throw new Exception("No object " + path);
        return go;
    }

    static void Click(GameObject go, string method, string arg)
    {
        int count = arg == null ? 0 : 1;
        // Components are searched in GetComponents order, then the GameObject itself, so
        // GameObject methods are reachable too, e.g. "click Canvas/Map SetActive true".
        foreach (object target in go.GetComponents<Component>().Cast<object>().Append(go))
        {
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (m.Name != method || m.GetParameters().Length != count)
                    continue;
                object value = null;
                // A candidate whose parameter type TryConvert cannot build from the text is
                // skipped, so an overload that takes a convertible type can still be chosen.
                if (count == 1 && !TryConvert(arg, m.GetParameters()[0].ParameterType, out value))
                    continue;
                m.Invoke(target, count == 0 ? null : new[] { value });
                return;
            }
        }
        throw new Exception("No public method " + method + (arg == null ? "()" : "(" + arg + ")") + " on " + go.name);
    }

    static bool Move(string[] a)
    {
        float x, y, z;
        // -1 marks that no frame count was given; a given count must be zero or more.
        int frames = -1;
        if ((a.Length != 5 && a.Length != 6) || !TryFloat(a[2], out x) || !TryFloat(a[3], out y) || !TryFloat(a[4], out z)
            || (a.Length == 6 && (!int.TryParse(a[5], out frames) || frames < 0)))
            return false;
        GameObject go = Find(a[1]);
        Vector3 from = go.transform.position;
        Vector3 to = new Vector3(x, y, z);
        if (frames < 0)
            frames = (int)Math.Ceiling(Vector3.Distance(from, to) / (WalkSpeed * Step));
        // Zero frames places the object at once, without running a frame or checking for a level
        // load.
        if (frames == 0)
        {
            go.transform.position = to;
            return true;
        }
        CharacterController cc = go.GetComponent<CharacterController>();   // the player: solids stop it
        for (int i = 1; i <= frames && go != null; i++)
        {
            // Each frame aims at the point i/frames of the way along the straight line; go != null
            // also ends the loop if the object compares equal to null after a frame.
            Vector3 next = Vector3.Lerp(from, to, (float)i / frames);
            if (cc == null)
                go.transform.position = next;
            else if (cc.Move(next - go.transform.position) != CollisionFlags.None)
                break;
            Host.RunFrame();
            // A frame that requests a level stops the walk, so the rebuild follows right after
            // that frame.
            if (!string.IsNullOrEmpty(Host.PendingLevel))
                break;
        }
        LoadPendingLevel();
        return true;
    }

    static bool SetGet(string[] a)
    {
        bool set = a[0] == "set";
        if (a.Length != (set ? 5 : 4))
            return false;
        GameObject go = Find(a[1]);
        // The components by type name, and the GameObject itself as "GameObject"
        object c = a[2] == "GameObject" ? go : (object)go.GetComponents<Component>().FirstOrDefault(k => k.GetType().Name == a[2]);
        if (c == null)
            throw new Exception("No component " + a[2] + " on " + go.name);
        // Public instance fields are tried before properties of the same name.
        FieldInfo field = c.GetType().GetField(a[3], BindingFlags.Public | BindingFlags.Instance);
        PropertyInfo prop = field == null ? c.GetType().GetProperty(a[3], BindingFlags.Public | BindingFlags.Instance) : null;
        if (field == null && prop == null)
            throw new Exception("No field " + a[3] + " on " + a[2]);
        Type type = field != null ? field.FieldType : prop.PropertyType;
        if (set)
        {
            object value;
            // Only the types TryConvert handles can be set; a Vector3 is written as x,y,z without
            // spaces, since spaces split the command.
            if (!TryConvert(a[4], type, out value))
                throw new Exception("Cannot make a " + type.Name + " of " + a[4]);
            if (field != null) field.SetValue(c, value);
            else prop.SetValue(c, value);
        }
        else
        {
            Console.WriteLine(Show(field != null ? field.GetValue(c) : prop.GetValue(c)));
        }
        return true;
    }

    // ---- The screen ----

    static void Screen(Transform t, int depth)
    {
        GameObject go = t.gameObject;
        // Each line is the name, indented two spaces per depth, followed by whatever readouts the
        // object has: enabled Text with newlines escaped, item type and count, a fill below 1, and
        // a stat bar's current/max.
        string line = new string(' ', depth * 2) + go.name;
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled)
            line += " \"" + (text.text ?? "").Replace("\n", "\\n") + "\"";
        InventoryItem item = go.GetComponent<InventoryItem>();
        if (item != null)
            line += " " + item.type + " x" + item.count;
        Image image = go.GetComponent<Image>();
        // A fill of 1 prints nothing; 0.5 prints "fill 0.5" and 0.333 prints "fill 0.33".
        if (image != null && image.fillAmount < 1)
            line += " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
        StatBar bar = go.GetComponent<StatBar>();
        if (bar != null)
            line += " " + bar.pcur + "/" + bar.pmax;
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf)
                Screen(t.GetChild(i), depth + 1);
    }

    // ---- Values ----

    static bool TryFloat(string s, out float f)
    {
        // Invariant culture, so "1.5" parses on any machine and "1,5" fails.
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
    }

    /// <summary>
    /// Handles string, int, float, bool, enums by case-insensitive name, and Vector3 as "x,y,z";
    /// any other type, or text that does not parse, returns false with value null.
    /// </summary>
    static bool TryConvert(string s, Type type, out object value)
    {
        value = null;
        if (type == typeof(string)) { value = s; return true; }
        if (type == typeof(int)) { int i; if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) value = i; }
        else if (type == typeof(float)) { float f; if (TryFloat(s, out f)) value = f; }
        else if (type == typeof(bool)) { bool b; if (bool.TryParse(s, out b)) value = b; }
        else if (type.IsEnum) { object e; if (Enum.TryParse(type, s, true, out e)) value = e; }
        else if (type == typeof(Vector3))
        {
            string[] p = s.Split(',');
            float x, y, z;
            if (p.Length == 3 && TryFloat(p[0], out x) && TryFloat(p[1], out y) && TryFloat(p[2], out z))
                value = new Vector3(x, y, z);
        }
        // Every successful branch stores a non-null boxed value, so null here means failure.
        return value != null;
    }

    static string Show(object value)
    {
        // The cast selects UnityEngine.Object's == operator, so an engine object that compares
        // equal to null prints as null rather than by name.
        if (value == null || (value is UnityEngine.Object && (UnityEngine.Object)value == null))
            return "null";
        if (value is UnityEngine.Object)
            return ((UnityEngine.Object)value).name;
        // Strings are enumerable but print whole; other collections print element by element,
        // recursively, e.g. an int array of 1 and 2 as "[1, 2]".
        if (value is IEnumerable && !(value is string))
            return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Show)) + "]";
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
