// The start: does the engine's part for the game's scripts. It builds each scene (Scenes.cs), loads
// "Entrance", steps frames of 0.02 s and takes typed commands from standard input. A command
// (but wait and show) runs two frames: the tap's, and the next, where a newly loaded scene starts.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the scenes from typed text: each input line is split into words and handed to Run, and
/// all time passes through Wait in 0.02 s steps.
/// </summary>
public static class Program
{
    public const float Frame = 0.02f;
    const string Usage = "commands: click OBJECT METHOD [ARG] | drag OBJECT X Y | release OBJECT | key NAME | wait SECONDS | show";

    public static void Main()
    {
        SceneManager.sceneBuilder = Scenes.Build;
        SceneManager.LoadScene("Entrance");
        // Two steps, the same as after a command, so the loaded scene has had its start frame
        // before any input is read.
        Wait(2 * Frame);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Echoes piped input so a transcript shows each command above its output.
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line);
            // RemoveEmptyEntries drops runs of spaces; a blank line yields no words and is
            // skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
                Run(words);
        }
    }

    public static void Run(params string[] words)
    {
        try
        {
            // A missing word throws IndexOutOfRangeException, which the catch below turns into the
            // usage line.
            switch (words[0])
            {
                case "click":
                    // The optional argument doubles as an object name: if an object by that name
                    // has a CanvasGroup that is not interactable, the click is refused before any
                    // message is sent; with no such object, nothing is checked.
                    CanvasGroup button = words.Length > 3 ? GameObject.Find(words[3])?.GetComponent<CanvasGroup>() : null;
                    if (button != null && !button.interactable)
                    {
                        Console.WriteLine(words[3] + " is disabled: the click is refused");
                        return;
                    }
                    // SendMessage calls the named method on the target's components, passing null
                    // when no argument was typed; words after the fourth are ignored.
                    Find(words[1])?.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                    break;
                case "drag":
                    GameObject stick = Find(words[1]);
                    // Invariant culture makes 0.5 parse with a dot on any locale; both numbers are
                    // parsed before the stick is looked up, so a bad number prints the usage even
                    // for a missing object.
                    var touch = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                    // The event position is the stick's position plus the typed offset, so
                    // Joystick.OnDrag recovers that offset and normalises it: drag ShootStick 3 4
                    // gives direction (0.6, 0.8).
                    stick?.GetComponent<IDragHandler>().OnDrag(new PointerEventData { position = (Vector2)stick.transform.position + touch });
                    break;
                case "release":
                    Find(words[1])?.GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData());
                    break;
                case "key":
                    // Enum.Parse throws ArgumentException on an unknown key name, which lands in
                    // the catch.
                    EngineLoop.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return;
                case "show":
                    Show();
                    return;
                default:
                    Console.WriteLine(Usage);
                    return;
            }
            Wait(2 * Frame);
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine(Usage);
        }
    }

    public static void Wait(float seconds)
    {
        // Rounds to whole frames: wait 1 runs 50 steps, and anything under half a frame, or
        // negative, runs none.
        for (int i = 0; i < Math.Round(seconds / Frame); i++)
            EngineLoop.Step(Frame);
    }

    static GameObject Find(string name)
    {
        // GameObject.Find skips inactive objects, so objects built hidden cannot be targeted until
        // something activates them.
        GameObject found = GameObject.Find(name);
        if (found == null)
            Console.WriteLine("no active object named " + name);
        return found;
    }

    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        // FindObjectsOfType lists only active Text components by default, so hidden labels and
        // panels are left out.
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            // GetComponentInParent also checks the label's own object, so a Text beside a disabled
            // CanvasGroup, such as the shop's video button, is marked.
            CanvasGroup group = text.GetComponentInParent<CanvasGroup>();
            Console.WriteLine(text.name + ": " + text.text + (group != null && !group.interactable ? " (disabled)" : ""));
        }
    }
}
