// The start: registers the scenes, loads LoginScene (or, with the argument joysticks, the Joystick
// Pack's example) and plays the player's typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Only the first argument counts. With none, FirstOrDefault gives null and Start loads
        // LoginScene.
        Start(args.FirstOrDefault());
        string line;
        // The loop ends when ReadLine returns null at the end of input, or when Execute returns
        // false, which only the quit command does.
        while ((line = Console.ReadLine()) != null && Execute(line, Console.Out)) { }
    }

    public static void Start(string scene = null)
    {
        // Each scene name is registered before LoadScene asks for one. The check for joysticks is
        // exact and case-sensitive, and any other argument loads LoginScene.
        SceneManager.Register("LoginScene", Scenes.Login);
        SceneManager.Register("GameScene", Scenes.Game);
        SceneManager.Register("Joysticks", Scenes.Joysticks);
        SceneManager.LoadScene(scene == "joysticks" ? "Joysticks" : "LoginScene");
        // One step runs after loading and before the first command is read.
        Engine.Step();
    }

    /// <summary>The first active object of that name, in hierarchy order; NAME#N the Nth.</summary>
    public static GameObject Find(string name)
    {
        // For Button#2, hash is 6 and nth becomes 2, so one match is skipped. A # at index 0, or a
        // suffix that isn't a number, leaves the whole string as the name. The else resets nth
        // because a failed TryParse writes 0 into it. A suffix of 0 or below gives Skip a count
        // under one, which skips nothing, so the first match comes back.
        int nth = 1, hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash);
        else nth = 1;
        return Engine.Hierarchy().Where(go => go.name == name && go.activeInHierarchy).Skip(nth - 1).FirstOrDefault();
    }

    /// <summary>
    /// Joysticks that stick commands are currently holding. The set lasts across commands, so a
    /// held stick gets OnPointerDown only once, and OnPointerUp only if it was pressed.
    /// </summary>
    static readonly HashSet<Joystick> held = new HashSet<Joystick>();

    /// <summary>Plays one command; false on quit.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        try { return Play(line, output); }
        catch (Exception e)
        {
            // As Unity's console: the exception is written out and the game goes on.
            Console.Error.WriteLine("Exception: " + e);
            // The exception goes to standard error, not to the command's output writer. Returning
            // true keeps the read loop in Main running.
            return true;
        }
    }

    static bool Play(string line, TextWriter output)
    {
        // The line splits into at most three pieces: the command, a name, and the rest of the line
        // with its spaces kept. So "type NAME some words" puts "some words" into the field. A name
        // containing a space can only be reached by where, which rereads the raw line.
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        var command = words.Length > 0 ? words[0] : "";
        // The second word is looked up for every command, including stick and wait, where it is a
        // number. Find then returns null unless some object bears that name.
        var target = words.Length > 1 ? Find(words[1]) : null;
        switch (command)
        {
            // The when clauses check word counts. A wrong count, or a number that fails to parse,
            // falls through to the help text.
            case "click" when words.Length == 2:
                var button = target?.GetComponent<Button>();
                if (button == null) output.WriteLine("no button " + words[1]);
                else if (!button.interactable) output.WriteLine(words[1] + " is not interactable");
                else button.onClick.Invoke();
                return true;
            case "down" when words.Length == 2:
            case "up" when words.Length == 2:
                if (target == null) { output.WriteLine("no object " + words[1]); return true; }
                Press(target, command == "down");
                return true;
            // For "stick 0.5 -1 Joystick" the third piece is "-1 Joystick", and splitting it again
            // gives y = -1 and the name Joystick. Both numbers are parsed with the invariant
            // culture, so a comma used as a decimal point fails and the line gets the help text.
            case "stick" when words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var x) && words[2].Split(' ', 2) is var rest && float.TryParse(rest[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var y):
                Stick(x, y, rest.Length > 1 ? rest[1] : null, output);
                return true;
            case "type" when words.Length == 3:
                var field = target?.GetComponent<InputField>();
                if (field == null) output.WriteLine("no input field " + words[1]);
                else field.text = words[2];
                return true;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                Engine.Run(seconds);
                return true;
            case "show" when words.Length == 1:
                // Goes through active objects in hierarchy order and prints the first text found
                // on each, trying Text, then TextMeshProUGUI, then InputField. Newlines become
                // spaces, so each object takes one output line.
                foreach (var go in Engine.Hierarchy().Where(go => go.activeInHierarchy))
                {
                    var text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMeshProUGUI>()?.text ?? go.GetComponent<InputField>()?.text;
                    if (text != null) output.WriteLine(go.name + ": " + text.Replace("\n", " "));
                }
                return true;
            case "where" when words.Length > 1:
                // Drops the five letters of "where" and trims, so the whole remainder, spaces
                // included, is the name, as in "where Main Camera".
                var name = line.Trim().Substring(5).Trim();
                var found = Find(name);
                output.WriteLine(found == null ? "no object " + name : name + " at " + found.transform.position);
                return true;
            case "quit" when words.Length == 1:
                // One more step runs after focus is lost. The false return then stops the loop in
                // Main.
                Engine.LoseFocus();
                Engine.Step();
                return false;
            default:
                output.WriteLine("commands: click NAME | down NAME | up NAME | stick X Y [NAME] | type NAME TEXT | wait SECONDS | show | where NAME | quit (NAME#N: the Nth of that name)");
                return true;
        }
    }

    /// <summary>Press or release: the object's EventTrigger entries, or its pointer handlers.</summary>
    static void Press(GameObject target, bool down)
    {
        // Only the position is filled in, taken from the target's transform.
        var data = new PointerEventData { position = target.transform.position };
        var trigger = target.GetComponent<EventTrigger>();
        if (trigger != null)
        {
            // Every matching entry is invoked, in list order. Once a trigger exists, the pointer
            // handler interfaces are skipped, even when no entry matches.
            foreach (var entry in trigger.triggers)
                if (entry.eventID == (down ? EventTriggerType.PointerDown : EventTriggerType.PointerUp)) entry.callback.Invoke(data);
            return;
        }
        if (down) target.GetComponent<IPointerDownHandler>()?.OnPointerDown(data);
        else target.GetComponent<IPointerUpHandler>()?.OnPointerUp(data);
    }

    /// <summary>Holds the joystick of that name (else the first) at x, y (each -1 to 1) of its radius; 0 0 lets go.</summary>
    static void Stick(float x, float y, string name, TextWriter output)
    {
        // Without a name, the search runs over the whole hierarchy and takes the first active
        // object that has a Joystick. With a name, it looks only at the single Find result, which
        // may be null; hence the null-conditional.
        var stick = (name == null ? Engine.Hierarchy() : new[] { Find(name) }).Select(go => go?.GetComponent<Joystick>()).FirstOrDefault(j => j != null && j.gameObject.activeInHierarchy);
        if (stick == null) { output.WriteLine("no joystick " + name); return; }
        if (x == 0 && y == 0)
        {
            // Releasing a stick that no stick command is holding sends nothing.
            if (held.Remove(stick)) stick.OnPointerUp(new PointerEventData { position = stick.background.position });
            return;
        }
        // A finger lands on the joystick's own area, where a floating or dynamic one shows its background.
        if (held.Add(stick)) stick.OnPointerDown(new PointerEventData { position = stick.transform.position });
        // The offset scales with half the background's size. With a sizeDelta of 200 by 100 and x
        // 0.5, y -1, the radius is 100 by 50, so the drag lands 50 right of and 50 below the
        // background's position.
        var radius = stick.background.sizeDelta / 2;
        stick.OnDrag(new PointerEventData { position = (Vector2)stick.background.position + new Vector2(x * radius.x, y * radius.y) });
    }
}
