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
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.LoadScene(Scene.Build);
        Host.Frame();

        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Run(line.Trim().Split(' ', 3));
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
            Host.Frame();
        }
    }

    static void Run(string[] command)
    {
        if (command[0] == "wait" && command.Length > 1)
        {
            for (float waited = 0f; waited < float.Parse(command[1]) - Host.FrameTime / 2; waited += Host.FrameTime)
            {
                Host.Frame();
            }
            return;
        }
        if (command[0] == "key" && command.Length > 1 && command[1] == "escape")
        {
            Host.PressKey(KeyCode.Escape);
            return;
        }
        if (command[0] == "" || command.Length < 2 || !"tap hold release slide type show".Contains(command[0]))
        {
            Console.WriteLine(Usage);
            return;
        }

        GameObject target = GameObject.Find(command[1]);
        if (target == null)
        {
            Console.WriteLine("nothing shown at " + command[1]);
            return;
        }
        switch (command[0])
        {
            case "tap":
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
                target.GetComponent<Slider>().value = float.Parse(command[2]);
                break;
            case "type":
                target.GetComponent<InputField>().text = command.Length > 2 ? command[2] : string.Empty;
                break;
            case "show":
                Console.WriteLine(command[1] + " at " + target.transform.position);
                Show(target.transform, string.Empty);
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
            if (node.GetChild(i).gameObject.activeSelf)
            {
                Show(node.GetChild(i), indent + "  ");
            }
        }
    }
}
