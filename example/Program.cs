/*
 * Reads commands from standard input and acts on the built scene by finding active objects by
 * name. Clicks, typing and select events go through Engine.Guard. A missing object, unknown key,
 * bad number or unknown command prints one line to standard output, and the loop then goes on to
 * the next line. The show command prints the tree of active objects.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Starts the program: builds the scene, runs its first frame, then reads one command a line from
/// standard input, each followed by one frame, until the input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene.Build();
        // One frame runs before any command, and Main runs exactly one more after each command,
        // including commands that were rejected.
        Engine.RunFrame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
            Engine.RunFrame();
        }
    }

    /// <summary>
    /// One command: click NAME, type NAME = TEXT, select NAME, deselect NAME, key KEYCODE,
    /// frames N, show.
    /// </summary>
    public static void Run(string line)
    {
        // The line is trimmed first and split at most once, so everything after the first space is
        // the argument, inner spaces included. For example, "type Code InputField = a b" gives the
        // command "type" and the argument "Code InputField = a b"; an empty line gives the command
        // "".
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click":
                // GameObject.Find returns only active objects, so a button that is present but
                // hidden is reported as not found.
                var button = GameObject.Find(argument)?.GetComponent<Button>();
                if (button == null) Console.WriteLine("no active button: " + argument);
                else Engine.Guard(button.onClick.Invoke);
                break;
            case "type":
                // The name ends at the first " = " and the text starts three characters later. A
                // literal backslash-n becomes a newline, so "Code InputField = int a;\nint *p;"
                // writes two lines; without " = " nothing happens and nothing is printed.
                int separator = argument.IndexOf(" = ");
                var typedField = separator < 0 ? null : FindField(argument.Substring(0, separator));
                if (typedField != null) Engine.Guard(() => typedField.text = argument.Substring(separator + 3).Replace("\\n", "\n"));
                break;
            case "select":
            case "deselect":
                var selectedField = FindField(argument);
                if (selectedField != null)
                    Engine.Guard(() => (words[0] == "select" ? selectedField.onSelect : selectedField.onDeselect).Invoke(selectedField.text));
                break;
            case "key":
                if (Enum.TryParse(argument, out KeyCode key)) Engine.PressKey(key);
                else Console.WriteLine("unknown key: " + argument);
                break;
            case "frames":
                // These frames run on top of the one Main runs after every command, so "frames 3"
                // advances four frames in all. Zero or a negative count adds none.
                if (int.TryParse(argument, out int frames)) for (int frame = 0; frame < frames; frame++) Engine.RunFrame();
                else Console.WriteLine("not a number of frames: " + argument);
                break;
            case "show":
                foreach (var root in Engine.RootObjects) Show(root.transform, 0);
                break;
            case "":
                Console.WriteLine("empty line ignored");
                break;
            default:
                Console.WriteLine("unknown command ignored: " + line.Trim());
                break;
        }
    }

    private static TMP_InputField FindField(string name)
    {
        var field = GameObject.Find(name)?.GetComponent<TMP_InputField>();
        if (field == null) Console.WriteLine("no active input field: " + name);
        return field;
    }

    /// <summary>
    /// Prints an active object and its active children, indented by depth, with text and colour.
    /// </summary>
    private static void Show(Transform transform, int depth)
    {
        // activeSelf is checked at each level, so an inactive object hides its whole subtree, even
        // children that are themselves active.
        if (!transform.gameObject.activeSelf) return;
        // Newlines in the field's text are printed back as \n, so each object stays on one output
        // line.
        string text = transform.GetComponent<TMP_InputField>() is TMP_InputField field ? " text=\"" + field.text.Replace("\n", "\\n") + "\"" : "";
        string color = transform.GetComponent<Image>() is Image image ? " color=#" + ColorUtility.ToHtmlStringRGBA(image.color) : "";
        Console.WriteLine(new string(' ', depth * 2) + transform.name + text + color);
        for (int index = 0; index < transform.childCount; index++) Show(transform.GetChild(index), depth + 1);
    }
}
