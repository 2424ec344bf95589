// The host's part of the start: typed lines turned into the engine's input, and what the screen shows.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Run's switch must accept these same words; 'quit' is handled by Program's input loop.
    /// </summary>
    public const string Commands = "tap PATH | enter PATH | exit PATH | key KEY | focus off|on | android OBJECT METHOD | wait SECONDS | screen | quit";

    /// <summary>Loads scene 0 and runs its first frame, as the player does at launch.</summary>
    public static void Start()
    {
        // Builders go in first because LoadScene only records the index, and the frame that
        // follows looks the builder up and builds the scene.
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>Runs one typed command, then a frame; "wait" runs frames for that much scene time.</summary>
    public static void Run(string line)
    {
        // Repeated spaces are dropped; a blank line would leave words empty and words[0] out of
        // range, which Program avoids by skipping blank lines.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            // A path to an object with no such handler gets null from GetComponent and throws,
            // which Program prints as an error.
            case "tap": Find(words[1]).GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData()); break;
            case "enter": Find(words[1]).GetComponent<IPointerEnterHandler>().OnPointerEnter(new PointerEventData()); break;
            case "exit": Find(words[1]).GetComponent<IPointerExitHandler>().OnPointerExit(new PointerEventData()); break;
            case "key": Engine.PressKey(Enum.Parse<KeyCode>(words[1])); break;
            // Any word other than 'on' sends false.
            case "focus": Engine.SendToAll("OnApplicationFocus", words[1] == "on"); break;
            case "android": Find(words[1]).SendMessage(words[2]); break;
            case "wait":
                // The bound is parsed again on each pass; with a 0.05 step, 'wait 1' runs about
                // twenty frames.
                for (float t = 0; t < float.Parse(words[1]); t += Time.deltaTime) Engine.Frame();
                // Return, not break, so no further frame follows the wait.
                return;
            case "screen": Engine.Echo(Screen()); return;
            default: throw new ArgumentException("commands: " + Commands);
        }
        Engine.Frame();
    }

    static GameObject Find(string path)
    {
        return GameObject.Find(path) ?? throw new ArgumentException("no active object " + path);
    }

    /// <summary>The active objects, indented under their parents, with their texts.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder("scene " + SceneManager.GetActiveScene().buildIndex + "\n");
        // Roots are parentless objects; without includeInactive, inactive ones are left out, and
        // each starts at depth 1, two spaces in.
        foreach (var root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Describe(root, 1, screen);
        return screen.ToString();
    }

    static void Describe(Transform t, int depth, StringBuilder screen)
    {
        // An inactive object hides its whole subtree, since its children are never visited.
        if (!t.gameObject.activeSelf) return;
        screen.Append(' ', depth * 2).Append(t.gameObject.name);
        if (t.GetComponent<Text>() != null) screen.Append(": ").Append(t.GetComponent<Text>().text);
        if (t.GetComponent<Toggle>() != null) screen.Append(t.GetComponent<Toggle>().isOn ? " [x]" : " [ ]");
        if (t.GetComponent<Selectable>() != null && !t.GetComponent<Selectable>().interactable) screen.Append(" (disabled)");
        if (t.GetComponent<AudioSource>() != null && t.GetComponent<AudioSource>().isPlaying) screen.Append(" (playing)");
        screen.Append('\n');
        for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i), depth + 1, screen);
    }
}
