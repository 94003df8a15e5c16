// The host: Unity would load the scene, run the frames and feed the touches. Here the scene is built by
// Scene.Build and the touches are typed, one command a line, on standard input.
using System;
using System.Globalization;
using Torvotor.Percussion.GUI;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    const string Usage = "commands: tap PATH | hold PATH | release PATH | slide PATH VALUE | type PATH TEXT | key escape | wait SECONDS | show PATH | quit";

    static void Main()
    {
        // Invariant culture makes float.Parse in wait and slide, and the "0.##" format in Show,
        // use a dot as the decimal mark whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.LoadScene(Scene.Build);
        Host.Frame();

        string line;
        // Input ends at end of stream, at a line that trims to quit, or once
        // Application.isQuitting is true.
        while (!Application.isQuitting && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // This gives at most two parts: the first word is the verb and the rest, inner spaces
            // kept, is the argument, so "slide A/B 0.5" gives verb slide and argument "A/B 0.5".
            string[] command = line.Trim().Split(' ', 2);
            try
            {
                Run(command[0], command.Length > 1 ? command[1] : string.Empty);
            }
            catch (Exception e)
            {
                // A failing command, such as a bad number or a missing Slider or InputField, is
                // logged and the loop goes on.
                Debug.LogError(e.ToString());
            }
            Host.Frame();
        }
    }

    static void Run(string verb, string argument)
    {
        // The count is seconds over Host.FrameTime, rounded: a count of 3 runs two frames here and
        // Main's third, and a count of 0 or 1 runs none here.
        if (verb == "wait")
        {
            // The frame after each command is the last of the wait.
            for (int frame = (int)Math.Round(float.Parse(argument) / Host.FrameTime); frame > 1; frame--)
            {
                Host.Frame();
            }
            return;
        }
        if (verb == "key" && argument == "escape")
        {
            Host.PressKey(KeyCode.Escape);
            return;
        }

        // The value of slide is its last word; the path of type is its first.
        string path = argument;
        string value = string.Empty;
        // For other verbs the index is -1 and the whole argument is the path; "type
        // RecordEndPopup/Popup/NameField My song" gives path RecordEndPopup/Popup/NameField and
        // value "My song".
        int split = verb == "slide" ? argument.LastIndexOf(' ') : verb == "type" ? argument.IndexOf(' ') : -1;
        if (split >= 0)
        {
            path = argument.Substring(0, split);
            value = argument.Substring(split + 1);
        }
        // GameObject.Find sees only active objects, so a hidden panel's controls must be shown
        // before they can be named.
        GameObject target = GameObject.Find(path);
        if (target == null)
        {
            Console.WriteLine(argument == string.Empty ? Usage : "nothing shown at " + path);
            return;
        }
        switch (verb)
        {
            case "tap":
                // A tap is a press followed by a tap; a gesture the object lacks is skipped, so
                // tapping an object with neither does nothing.
                target.GetComponent<PressGesture>()?.Press();
                target.GetComponent<TapGesture>()?.Tap();
                break;
            case "hold":
                target.GetComponent<PressGesture>()?.Press();
                target.GetComponent<LongPressGesture>()?.LongPress();
                break;
            case "release":
                target.GetComponent<ReleaseGesture>()?.Release();
                break;
            case "slide":
                target.GetComponent<Slider>().value = float.Parse(value);
                break;
            case "type":
                target.GetComponent<InputField>().text = value;
                break;
            case "show":
                Console.WriteLine(path + " at " + target.transform.position);
                Show(target.transform, string.Empty);
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }

    static void Show(Transform node, string indent)
    {
        string line = indent + node.name;
        Text text = node.GetComponent<Text>();
        InputField field = node.GetComponent<InputField>();
        Slider slider = node.GetComponent<Slider>();
        UIStateButton button = node.GetComponent<UIStateButton>();
        if (text != null)
        {
            line += " \"" + text.text + "\"";
        }
        if (field != null)
        {
            line += " \"" + field.text + "\"";
        }
        if (slider != null)
        {
            line += " " + slider.value.ToString("0.##");
        }
        if (button != null)
        {
            line += button.IsActive ? " [on]" : " [off]";
        }
        Console.WriteLine(line);
        for (int i = 0; i < node.childCount; i++)
        {
            // Inactive children, with everything below them, are left out of the listing.
            if (node.GetChild(i).gameObject.activeSelf)
            {
                Show(node.GetChild(i), indent + "  ");
            }
        }
    }
}
