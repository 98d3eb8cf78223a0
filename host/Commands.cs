// The typed commands of the start (README): each line a player's action on the running game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Commands
{
    /// <summary>
    /// Invariant culture, so "wait 0.5" and "tap 1.5 2" parse the same way on any host locale;
    /// conversion of click arguments and the printing of values in Show use it too.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>
    /// Only the first space splits the line, so "click TechManager.clickedUpgradeButton TechCell#3"
    /// gives the command "click" and keeps everything after it as rest. A blank line returns at
    /// once, without advancing the game.
    /// </summary>
    public static void Run(string line)
    {
        string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        string rest = w.Length > 1 ? w[1].Trim() : "";
        try
        {
            switch (w[0])
            {
                // "wait 2.5" passes 2.5f; a missing or non-numeric duration raises
                // FormatException, which is reported as a bad argument.
                case "wait": PlayerLoop.Run(float.Parse(rest, Inv)); return;
                case "click": Click(rest); return;
                case "type": TypeText(rest); return;
                case "tap": Tap(rest); return;
                // "key 3" presses KeyCode.Alpha3, and one step follows so the game sees the press.
                // "key 12" names no such key, so Enum.Parse throws ArgumentException and the line
                // is reported as a bad argument.
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), "Alpha" + int.Parse(rest))); PlayerLoop.Step(); return;
                case "show": Show(Find(rest)); return;
                // The catch clauses are tried in order. A CommandError prints its own message
                // without stepping. A handler that threw while run through reflection (Scenes.Wire
                // invokes by MethodInfo) arrives as TargetInvocationException, and its inner
                // exception is the one reported. Parse failures print "bad argument" without
                // stepping. Any other exception is reported, and the game still advances one step.
                default: throw new CommandError("unknown command '" + w[0] + "'");
            }
        }
        catch (CommandError e) { Console.WriteLine("error: " + e.Message); }
        catch (TargetInvocationException e) { Fail(e.InnerException); PlayerLoop.Step(); }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
        {
            Console.WriteLine("error: bad argument in '" + line.Trim() + "'");
        }
        catch (Exception e) { Fail(e); PlayerLoop.Step(); }
    }

    /// <summary>
    /// Raised only for mistakes in the typed line itself; Run prints its message as it stands.
    /// </summary>
    class CommandError : Exception { public CommandError(string m) : base(m) { } }

    static void Fail(Exception e)
    {
        // Names the exception type and the method that threw it. When TargetSite is null, the
        // null-conditional parts concatenate as empty, which leaves just "." in the message.
        Console.WriteLine("error: " + e.GetType().Name + " in " + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name + ": " + e.Message);
    }

    static Type TypeNamed(string name)
    {
        // The game's assembly is searched before Unity's, and the first Component type with that
        // simple name wins; names are matched without a namespace.
        foreach (Assembly a in new[] { typeof(IntroManager).Assembly, typeof(GameObject).Assembly })
            foreach (Type t in a.GetTypes())
                if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
        throw new CommandError("unknown type '" + name + "'");
    }

    static Component[] All(Type t)
    {
        // The type is known only at run time, so the generic FindObjectsOfType<T>(bool) is built
        // through reflection; true includes inactive objects. Array covariance lets the T[] result
        // be cast to Component[].
        MethodInfo m = typeof(Object).GetMethod("FindObjectsOfType", 1, new[] { typeof(bool) }).MakeGenericMethod(t);
        return (Component[])m.Invoke(null, new object[] { true });
    }

    /// <summary>"Type" or "Type#N" (N-th, 1-based, in creation order, shown or hidden) to the live component.</summary>
    static Component Find(string spec)
    {
        // "TechCell#3" gives TechCell and n = 3, which returns all[2]; a plain "TechCell" means n
        // = 1. A non-numeric suffix throws FormatException (a bad argument). Zero, or a number
        // above the live count, gives an error that shows the count.
        string[] p = spec.Split('#');
        Type t = TypeNamed(p[0]);
        int n = p.Length > 1 ? int.Parse(p[1]) : 1;
        Component[] all = All(t);
        if (n < 1 || n > all.Length) throw new CommandError("no " + spec + " (" + all.Length + " live)");
        return all[n - 1];
    }

    /// <summary>
    /// There are three forms. "click Name" presses a button found by object name or by type. "click
    /// Type.field" presses the button held in that field. "click Type.method [arg]" presses
    /// whichever scene button is wired to that handler with that argument.
    /// </summary>
    static void Click(string rest)
    {
        string[] w = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) throw new CommandError("click what?");
        int dot = w[0].IndexOf('.');
        // An object name is tried before a type spec, so a button object named like a component
        // type is the one pressed.
        if (dot < 0) { Press(Named(w[0]) ?? Find(w[0]).gameObject, w[0]); return; }
        Component c = Find(w[0].Substring(0, dot));
        string name = w[0].Substring(dot + 1);
        // A button in a field of the component (e.g. IAPPanelPremiums.speed2xButton) is pressed.
        FieldInfo bf = c.GetType().GetField(name);
        // A field wins over a method of the same name. A field whose value is neither a GameObject
        // nor a Component falls through to the method lookup.
        if (bf != null && bf.GetValue(c) is Object o && (o is GameObject || o is Component)) { Press(o as GameObject ?? ((Component)o).gameObject, w[0]); return; }
        string arg = w.Length > 1 ? w[1].Trim() : null;
        // Only methods declared in the game's assembly count, which leaves out inherited Unity
        // members. Overloads are ranked by how far their parameter count is from the number of
        // typed arguments: "clickedStanceButton 2" prefers the one-parameter overload, and a bare
        // name prefers the parameterless one.
        MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(x => x.Name == name && x.DeclaringType.Assembly == typeof(IntroManager).Assembly)
            .OrderBy(x => Math.Abs(x.GetParameters().Length - (arg == null ? 0 : 1))).FirstOrDefault();
        if (m == null) throw new CommandError(c.GetType().Name + " has no public method '" + name + "'");
        ParameterInfo[] ps = m.GetParameters();
        // The converted value has to equal the one Wire stored for the tuple lookup to succeed.
        // Boxed ints compare by value, so "2" matches the stance index 2. Components compare by
        // reference, so "TechCell#5" matches the exact cell that Scenes wired.
        object value = arg != null && ps.Length == 1 ? Convert(arg, ps[0].ParameterType) : null;
        // The handler is reached only by pressing a button of the scene wired to it (the shown one, of several).
        List<Button> wired;
        if (!Scenes.wired.TryGetValue((c, name, value), out wired))
            throw new CommandError("no button of the scene calls " + c.GetType().Name + "." + name + (arg == null ? "" : " " + arg));
        // When several buttons are wired to the same handler, a shown one is preferred; otherwise
        // the first one is used, and Press then reports it as hidden.
        Press((wired.FirstOrDefault(b => Shown(b.gameObject)) ?? wired[0]).gameObject, w[0]);
    }

    // A button that no script holds (e.g. PrestigeButton), by its object's name.
    static GameObject Named(string name)
    {
        // Inactive buttons are included. The first exact match on the object name is returned, or
        // null when nothing matches, which sends Click on to Find.
        return Object.FindObjectsOfType<Button>(true).Select(b => b.gameObject).FirstOrDefault(g => g.name == name);
    }

    // On the screen: active, and not under a cover that the scene draws over it.
    static bool Shown(GameObject go)
    {
        // A panel cover hides go when the cover is active and go lies under its panel. A screen
        // cover hides go when the cover is active and go lies under none of the objects it lists.
        // For example, with BlackBg active, a button inside a listed popup stays shown while a
        // header tab does not.
        return go.activeInHierarchy && !Scenes.covers.Any(c => c.Key.activeInHierarchy && Under(go.transform, c.Value))
            && !Scenes.screenCovers.Any(c => c.Key.activeInHierarchy && !c.Value.Any(over => Under(go.transform, over)));
    }

    static bool Under(Transform t, GameObject panel)
    {
        // The walk starts at t itself, so a panel counts as being under itself.
        for (; t != null; t = t.parent)
            if (t.gameObject == panel) return true;
        return false;
    }

    /// <summary>
    /// Hidden is checked before disabled, and onClick runs only when both checks pass. The step
    /// always runs, so game time advances even when a press is refused.
    /// </summary>
    static void Press(GameObject go, string what)
    {
        Button b = go.GetComponent<Button>();
        if (b == null) throw new CommandError(what + " has no Button");
        if (!Shown(go)) Console.WriteLine("(button hidden)");
        else if (!b.enabled || !b.interactable) Console.WriteLine("(button disabled)");
        else b.onClick.Invoke();
        PlayerLoop.Step();
    }

    static object Convert(string s, Type t)
    {
        // GameObject and Component parameters take a Find spec such as "TechCell#2". Enum names
        // are matched without regard to case. Anything else goes through ChangeType with the
        // invariant culture, so "1.5" becomes 1.5f for a float parameter.
        if (t == typeof(string)) return s;
        if (t == typeof(GameObject)) return Find(s).gameObject;
        if (typeof(Component).IsAssignableFrom(t)) return Find(s);
        if (t.IsEnum) return Enum.Parse(t, s, true);
        return System.Convert.ChangeType(s, t, Inv);
    }

    static void TypeText(string rest)
    {
        string[] w = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // With no field given, dot stays -1 and the usage message is shown.
        int dot = w.Length > 0 ? w[0].IndexOf('.') : -1;
        if (dot < 0) throw new CommandError("type Type.field text");
        Component c = Find(w[0].Substring(0, dot));
        FieldInfo f = c.GetType().GetField(w[0].Substring(dot + 1));
        // Only fields declared exactly as InputField are accepted. The text after the field is
        // kept whole, spaces included, and a missing text clears the field.
        if (f == null || f.FieldType != typeof(InputField)) throw new CommandError(c.GetType().Name + " has no InputField '" + w[0].Substring(dot + 1) + "'");
        InputField field = (InputField)f.GetValue(c);
        if (!Shown(field.gameObject)) Console.WriteLine("(field hidden)");
        else field.text = w.Length > 1 ? w[1] : "";
        PlayerLoop.Step();
    }

    static void Tap(string rest)
    {
        string[] w = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject target;
        // "tap X Y" sets the mouse position and taps the Floor object; "tap Type#N" taps that
        // component's object. Any other word count gets the usage message.
        if (w.Length == 2)
        {
            Input.mousePosition = new Vector3(float.Parse(w[0], Inv), float.Parse(w[1], Inv), 0);
            target = Find("Floor").gameObject;
        }
        else if (w.Length == 1) target = Find(w[0]).gameObject;
        else throw new CommandError("tap X Y | tap Type#N");
        PlayerLoop.SendMessage(target, "OnMouseUpAsButton");
        PlayerLoop.Step();
    }

    /// <summary>Prints what the component shows: its Texts, GameObjects shown or hidden, Sliders, plain values.</summary>
    static void Show(Component c)
    {
        Console.WriteLine("[" + c.GetType().Name + "]" + (c.gameObject.activeInHierarchy ? "" : " (hidden)"));
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Only public fields declared by game scripts are listed, so inherited Unity members
            // stay out.
            if (f.DeclaringType.Assembly != typeof(IntroManager).Assembly) continue;
            object v = f.GetValue(c);
            // Only generic lists are walked, so arrays of Texts are skipped. Text entries print
            // one per line.
            if (v is IList list && f.FieldType.IsGenericType)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] is Text) Console.WriteLine(f.Name + "[" + i + "]: " + Shown(list[i]));
                    // A shown row of a table: the texts on it.
                    if (list[i] is GameObject row && row != null && row.activeInHierarchy && !Scenes.prefabs.Contains(row))
                    {
                        // Only the direct children of a row are read. A row whose children carry
                        // no Text prints nothing.
                        string[] texts = row.transform.Cast<Transform>().Select(t => t.GetComponent<Text>()).Where(t => t != null).Select(t => Shown(t)).ToArray();
                        if (texts.Length > 0) Console.WriteLine(f.Name + "[" + i + "]: " + string.Join(" | ", texts));
                    }
                }
            }
            else if (f.FieldType == typeof(Text) || f.FieldType == typeof(Slider) || f.FieldType == typeof(GameObject) && !Scenes.prefabs.Contains((GameObject)v))
                Console.WriteLine(f.Name + ": " + Shown(v));
            else if (v is bool b) Console.WriteLine(f.Name + "=" + (b ? "true" : "false"));
            else if (f.FieldType.IsPrimitive || v is string) Console.WriteLine(f.Name + "=" + System.Convert.ToString(v, Inv));
        }
    }

    static string Shown(object v)
    {
        // Unity's overloaded == catches destroyed objects, which print as "none". Newlines are
        // escaped to keep one line per field: "A\nB" prints as "A\\nB" in quotes.
        if (v is Text t) return t == null ? "none" : "\"" + (t.text ?? "").Replace("\n", "\\n") + "\"";
        if (v is GameObject g) return g == null ? "none" : g.activeInHierarchy ? "shown" : "hidden";
        // A slider shows up to three decimals: 0.12345 prints as "slider 0.123".
        if (v is Slider s) return s == null ? "none" : "slider " + s.value.ToString("0.###", Inv);
        return "none";
    }
}
