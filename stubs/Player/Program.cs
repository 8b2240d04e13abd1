// The host's part, a plain stand-in of the Unity player: it builds the boot scene, then runs frames.
// Each line on standard input is a key name pressed for one frame, "touch", or "ObjectName Method"
// sent as a click; after each line one second of frames runs and the screen is printed.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

GameObject bootCamera = new GameObject("Main Camera");
bootCamera.tag = "MainCamera";
bootCamera.AddComponent<Camera>();
new GameObject("Main").AddComponent<Main>();
RunOneSecond();
PrintScreen();

string line;
while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    KeyCode key;
    if (words.Length == 2)
    {
        GameObject target = GameObject.Find(words[0]);
        if (target != null)
        {
            target.SendMessage(words[1]);
        }
        else
        {
            Console.WriteLine("No object " + words[0] + " on the screen.");
        }
    }
    else if (words.Length == 1 && words[0] == "touch")
    {
        EngineHost.Touch(Vector3.zero);
    }
    else if (words.Length == 1 && Enum.TryParse(words[0], out key))
    {
        EngineHost.PressKey(key);
    }
    RunOneSecond();
    PrintScreen();
}
if (!EngineHost.HasQuit)
{
    Application.Quit();
}
Console.WriteLine("Quit.");

// One second of frames at the target frame rate, in real time.
static void RunOneSecond()
{
    float deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
    for (float time = 0f; time < 1f && !EngineHost.HasQuit; time += deltaTime)
    {
        EngineHost.RunFrame(deltaTime);
        Thread.Sleep((int)(deltaTime * 1000));
    }
}

// The active root objects, each with its active children nested in brackets and a Text's text in quotes.
static void PrintScreen()
{
    List<string> shown = new List<string>();
    foreach (GameObject root in EngineHost.RootObjects())
    {
        if (root.activeSelf)
        {
            shown.Add(Describe(root));
        }
    }
    Console.WriteLine("Screen: " + string.Join(" | ", shown));
}

static string Describe(GameObject go)
{
    List<string> children = new List<string>();
    for (int i = 0; i < go.transform.childCount; i++)
    {
        if (go.transform.GetChild(i).gameObject.activeSelf)
        {
            children.Add(Describe(go.transform.GetChild(i).gameObject));
        }
    }
    UnityEngine.UI.Text text = go.GetComponent<UnityEngine.UI.Text>();
    string name = text != null ? go.name + " \"" + text.text + "\"" : go.name;
    return children.Count > 0 ? name + " [" + string.Join(", ", children) + "]" : name;
}
