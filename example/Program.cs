/*
 * Drives the game's scripts from text commands. Commands.Start registers the scenes, queues the
 * main menu and runs one frame. After that, each line read from the console is echoed and handed
 * to Commands.Run. Run acts on the live scene by object name, then advances Engine by one frame,
 * or by as many frames as a wait asks for. Engine.quit, which Application.Quit sets, ends both a
 * command's frames and the reading of further lines.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The start: does the host's part of Unity's player. It adds the two scenes, loads the main menu and
// runs one frame after each command read from standard input, until the input ends or the game quits.
// The first argument is the ad display level (0 to 4), 4 when there is none.
Commands.Start(args.Length > 0 ? int.Parse(args[0]) : 4);
string line;
// Quit is tested first, so no further line is read once the game has quit.
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Commands.Run(line);
}

public static class Commands
{
    public static void Start(int displayLevel)
    {
        Engine.quit = false;
        Scenes.Add(displayLevel);
        // The load is only queued; the frame that follows builds the main menu and runs its
        // scripts' Awake, Start and Update.
        SceneManager.LoadSceneAsync("mainmenu");
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Runs of spaces are dropped, so words[1] is the first argument. An empty line has no
        // first word, so it falls to the usage text and still gets a frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case "click":
                // Only an interactable button with exactly that name, active in its hierarchy,
                // takes the click. A level button the scripts have not yet enabled gets the
                // "nothing took the click" message.
                var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1] && b.interactable);
                if (button)
                    button.onClick.Invoke();
                else
                    Console.WriteLine("nothing took the click on " + words[1]);
                break;
            case "key":
                Engine.Press(KeyCode.Escape);
                break;
            case "send":
                // As SendMessage, and what the method returns is printed.
                foreach (var script in Find(words[1])?.GetComponents<MonoBehaviour>() ?? new MonoBehaviour[0])
                    if (Engine.Call(script, words[2]) is object result)
                        Console.WriteLine(words[2] + " returned " + result);
                break;
            case "collide":
                Find(words[1])?.SendMessage("OnCollisionEnter", new Collision { gameObject = Find(words[2]) });
                break;
            case "wait":
                // Seconds become frames of Engine.step, rounded, with at least one: at step 0.05,
                // wait 1 runs 20 frames. The count ignores Time.timeScale, so a wait still runs
                // frames while the game is paused.
                frames = Math.Max(1, (int)Math.Round(float.Parse(words[1]) / Engine.step));
                break;
            case "show":
                if (words.Length > 1)
                    Show(Find(words[1]));
                else
                    Show();
                break;
            default:
                Console.WriteLine("commands: click NAME, key escape, send OBJECT METHOD, collide OBJECT OTHER, wait SECONDS, show [NAME]");
                break;
        }
        for (int i = 0; i < frames && !Engine.quit; i++)
            Engine.Frame();
    }

    static GameObject Find(string name)
    {
        // Inactive objects are not found. The null goes back to callers whose ?. turns the command
        // into no action.
        var g = GameObject.Find(name);
        if (!g)
            Console.WriteLine("no active object named " + name);
        return g;
    }

    static void Show()
    {
        foreach (var g in Engine.objects.Where(g => g.transform.parent == null))
            List(g, "");
        Console.WriteLine("prefs: " + string.Join(" ", PlayerPrefs.All.Select(p => p.Key + "=" + p.Value)));
        Console.WriteLine("timeScale " + Time.timeScale + ", volume " + AudioListener.volume);
    }

    static void List(GameObject g, string indent)
    {
        if (!g.activeSelf)
            return;
        var text = g.GetComponent<Text>();
        var button = g.GetComponent<Button>();
        Console.WriteLine(indent + g.name + (text?.text != null ? ": " + text.text : "") + (button && !button.interactable ? " [can't be clicked]" : ""));
        for (int i = 0; i < g.transform.childCount; i++)
            List(g.transform.GetChild(i).gameObject, indent + "  ");
    }

    static void Show(GameObject g)
    {
        // Reflection also returns internal fields of base classes, so the fields declared on
        // Component and Object are filtered out. Behaviour's enabled still shows.
        foreach (var c in g?.GetComponents<Component>() ?? new Component[0])
        {
            var values = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.DeclaringType != typeof(Component) && f.DeclaringType != typeof(Object))
                .Select(f => (f.Name, value: f.GetValue(c) switch
                {
                    Material m => m.name + (m.mainTexture ? " with " + m.mainTexture.name : ""),
                    Object o => o ? o.name : null,
                    Array or System.Collections.ICollection => null,
                    var v => v?.ToString(),
                }))
                .Where(f => f.value != null);
            // Null values, destroyed objects, arrays and collections are left out, so the Trees
            // renderer prints as "MeshRenderer: material trees".
            Console.WriteLine(c.GetType().Name + ": " + string.Join(", ", values.Select(f => f.Name + " " + f.value)));
        }
    }
}
