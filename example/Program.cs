// The host: what the engine does for the menu. It loads the menu scene, runs frames, prints the screen and delivers
// the clicks typed on standard input (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        MenuScene.Register();
        SceneManager.LoadScene(MenuScene.Name);
        // Runs two seconds of frames before the first screen is printed.
        Engine.Run(2f);
        Console.WriteLine(Screen());
        string line;
        // Stops at end of input or "quit"; blank lines are skipped.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim() == "") continue;
            Console.WriteLine(Run(line));
        }
        Engine.Quit();
    }

    /// <summary>Runs one command and returns the screen that follows, or what was wrong with the command.</summary>
    public static string Run(string command)
    {
        // Main never passes a blank line, so words has at least one entry.
        var words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "wait" && words.Length > 1)
        {
            Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return Screen();
        }
        if (words[0] == "press" && words.Length > 1 && (words[1] == "ui" || words[1] == "map"))
        {
            // The second flag is true for "ui" and false for "map", and one frame delivers the
            // press.
            Input.SetFrameInput(true, words[1] == "ui");
            Engine.Frame();
            return Screen();
        }
        if (words.Length < 2) return "Usage: <object>[#k] <Method> [number] | wait <seconds> | press ui|map | quit";
        var name = words[0].Split('#');
        // "LevelIcon#3" targets the third active LevelIcon. A missing or unreadable number means
        // 1.
        int k = name.Length > 1 && int.TryParse(name[1], out var n) ? n : 1;
        var target = MenuScene.Find(name[0], k);
        if (target == null) return "No active object '" + words[0] + "'.";
        string argument = words.Length > 2 ? words[2] : "0";
        foreach (var component in target.GetComponents<Component>())
        {
            // Takes public methods with at most one parameter and prefers the one-parameter
            // overload. "SoundManager PlayToggle 1" calls PlayToggle(true).
            var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == words[1] && m.GetParameters().Length <= 1).OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            // Otherwise it reads a UnityEvent property, such as a Button's onClick, and invokes
            // its listeners.
            var clickEvent = component.GetType().GetProperty(words[1])?.GetValue(component) as UnityEngine.Events.UnityEvent;
            if (method == null && clickEvent == null) continue;
            try
            {
                // When both a method and an event match, the method wins.
                if (method == null) clickEvent.Invoke();
                else method.Invoke(component, method.GetParameters().Select(p => Argument(p.ParameterType, argument)).ToArray());
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by the called method is printed, and the frame still runs.
                Console.WriteLine("Exception: " + e.InnerException);
            }
            // Only the first component with a match is used; the rest are not tried.
            Engine.Frame();
            return Screen();
        }
        return "'" + words[0] + "' has no method '" + words[1] + "'.";
    }

    static object Argument(Type type, string word)
    {
        // Unreadable words become 0. For an int parameter, 2.7 is truncated to 2.
        float number = float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;
        if (type == typeof(int)) return (int)number;
        if (type == typeof(float)) return number;
        if (type == typeof(bool)) return number != 0;
        // Drag handlers get a pointer event with the number as its horizontal delta.
        if (type == typeof(PointerEventData)) return new PointerEventData(EventSystem.current) { delta = new Vector2(number, 0) };
        return word;
    }

    /// <summary>The active objects as an indented tree, each text beside its object.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder("----\n");
        void Print(GameObject go, int depth)
        {
            // An inactive object is skipped together with its subtree.
            if (!go.activeSelf) return;
            // TextMeshPro text is read before legacy UI text.
            var text = go.GetComponent<TMPro.TMP_Text>()?.text ?? go.GetComponent<UnityEngine.UI.Text>()?.text;
            // Each depth level indents two spaces, and line breaks print as " | ".
            screen.Append(' ', depth * 2).Append(go.name).Append(string.IsNullOrEmpty(text) ? "" : ": " + text.Replace("\n", " | ")).Append('\n');
            foreach (Transform child in go.transform) Print(child.gameObject, depth + 1);
        }
        foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects()) Print(root, 0);
        return screen.ToString();
    }
}
