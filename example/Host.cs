// The start: builds the scenes as Unity would, runs the frames, and reads commands, one a line, from
// standard input: "TARGET METHOD [ARG]" clicks, "wait SECONDS" runs frames, "show" prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
    public static void Main()
    {
        Scenes.Start();
        string line;
        while ((line = Console.ReadLine()) != null) Command(line);
    }

    public static void Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        if (w[0] == "show") Show();
        else if (w[0] == "wait" && w.Length == 2) Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
        else if (w.Length == 2 || w.Length == 3) Click(w[0], w[1], w.Length == 3 ? w[2] : null);
        else Console.WriteLine("unknown command: " + line);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 30); i++) EngineLoop.RunFrame();
    }

    // TARGET is an active object's name or an active label's text. From there up through its
    // parents, the first component with a public METHOD of 0 or 1 parameter is called; where
    // there is none but a field or property of that name, it is set. Then frames run for 0.1 s.
    public static void Click(string target, string method, string arg)
    {
        List<GameObject> found = Active().Where(g => Same(g.name, target) || g.GetComponents<UILabel>().Any(l => Same(l.text, target))).ToList();
        if (found.Count == 0)
        {
            Console.WriteLine("no active object or label " + target);
            return;
        }
        foreach (GameObject g in found)
            for (Transform t = g.transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                    FieldInfo f = c.GetType().GetField(method);
                    PropertyInfo p = c.GetType().GetProperty(method);
                    if (m == null && f == null && (p == null || !p.CanWrite)) continue;
                    try
                    {
                        if (m != null) m.Invoke(c, m.GetParameters().Select(x => Arg(arg, x.ParameterType)).ToArray());
                        else if (f != null) f.SetValue(c, Arg(arg, f.FieldType));
                        else p.SetValue(c, Arg(arg, p.PropertyType));
                    }
                    catch (Exception e)
                    {
                        EngineLoop.Log(e is TargetInvocationException ? e.InnerException : e);
                    }
                    Wait(0.1f);
                    return;
                }
        Console.WriteLine("no " + method + " on " + target + " or its parents");
    }

    static object Arg(string arg, Type type)
    {
        if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    static bool Same(string a, string b)
    {
        return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    // Every active object, parents before children.
    public static List<GameObject> Active()
    {
        return EngineLoop.roots.ToList().SelectMany(r => Tree(r.transform)).Where(g => g.activeInHierarchy).ToList();
    }

    static IEnumerable<GameObject> Tree(Transform t)
    {
        yield return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
            foreach (GameObject g in Tree(t.GetChild(i))) yield return g;
    }

    public static GameObject Find(string name)
    {
        return Active().FirstOrDefault(g => Same(g.name, name));
    }

    // The screen: one line per active object, indented, with what it shows.
    public static void Show()
    {
        foreach (GameObject g in Active())
        {
            int depth = 0;
            for (Transform t = g.transform.parent; t != null; t = t.parent) depth++;
            Console.WriteLine(new string(' ', depth * 2) + g.name + Shows(g));
        }
    }

    public static string Shows(GameObject g)
    {
        UILabel label = g.GetComponent<UILabel>();
        UISprite sprite = g.GetComponent<UISprite>();
        UI2DSprite picture = g.GetComponent<UI2DSprite>();
        UIProgressBar bar = g.GetComponent<UIProgressBar>();
        if (label != null) return ": " + label.text;
        if (sprite != null) return ": [" + sprite.spriteName + "]";
        if (picture != null) return ": [" + (picture.sprite2D ? picture.sprite2D.name : "") + "]";
        return bar != null ? ": " + bar.value.ToString("0.##", CultureInfo.InvariantCulture) : "";
    }
}
