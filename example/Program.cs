// The start: does the engine's part. Builds the game's scene, then plays it on the player's (and
// the Editor's) commands typed one a line, printing what the scene shows.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// One counter serves the whole run, so every renamed copy gets a unique number: the first
    /// "Enemy(Clone)" becomes Enemy1, and a later "Passenger(Clone)" becomes Passenger2.
    /// </summary>
    static int spawned;

    public static void Main()
    {
        GameScene.Build();
        Console.WriteLine("Commands: wait S, click NAME, touch on|off, tilt X, move NAME X Z, health NAME H, destroy NAME, repaint, show");
        string line;
        // Commands are read until the input ends, when ReadLine returns null.
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    public static void Run(string line)
    {
        // Empty entries are dropped, so extra spaces do no harm, and a blank line does nothing.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0)
            return;
        try
        {
            switch (word[0])
            {
                // Host.Run rounds seconds divided by 0.02 to whole frames, so "wait 1" runs 50
                // frames.
                case "wait": Host.Run(Number(word[1])); break;
                case "click": Find<Button>(word[1]).onClick.Invoke(); break;
                // Only the word "on" turns touch on; any other word turns it off.
                case "touch": Host.touch = word[1] == "on"; break;
                case "tilt": Host.tilt = new Vector3(Number(word[1]), 0, 0); break;
                case "move":
                    Transform t = Find<Transform>(word[1]);
                    // x and z are set in world space, and y is kept as it was.
                    t.position = new Vector3(Number(word[2]), t.position.y, Number(word[3]));
                    break;
                case "health":
                    // A character's health comes first; if the object has no CharLife, its CarLife
                    // is used, and Find throws when that is missing too.
                    CharLife charLife = Find<Transform>(word[1]).GetComponent<CharLife>();
                    if (charLife) charLife.CurrentHealth = Number(word[2]);
                    else Find<CarLife>(word[1]).CurrentHealth = Number(word[2]);
                    break;
                case "destroy": Object.Destroy(Find<Transform>(word[1]).gameObject); break;
                case "repaint": Host.RunContextMenu(Object.FindObjectOfType<TextRepainter>(), "Repaint"); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + word[0]); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            // Only unknown names, bad numbers and missing words are reported here. Any other
            // exception escapes and ends Main.
            Console.WriteLine("error: " + e.Message);
        }
        // Renaming runs after every line, even a failed one, so any copies that line spawned get
        // usable names.
        NameSpawned();
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same way under every locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static T Find<T>(string name)
    {
        // GameObject.Find sees only active objects, so an inactive quest cannot be named until it
        // is accepted.
        GameObject g = GameObject.Find(name);
        if (g == null)
            throw new ArgumentException("no active object " + name);
        T part = g.GetComponent<T>();
        if (part == null)
            throw new ArgumentException(name + " has no " + typeof(T).Name);
        return part;
    }

    /// <summary>Spawned copies get names that the commands can take: Enemy1, Passenger2, ...</summary>
    static void NameSpawned()
    {
        // A renamed copy no longer ends with "(Clone)", so it keeps its number on later passes.
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
            if (t.name.EndsWith("(Clone)"))
                t.name = t.name.Replace("(Clone)", "") + ++spawned;
    }

    static void Show()
    {
        foreach (Text text in Object.FindObjectsOfType<Text>())
            Console.WriteLine("text " + text.name + ": \"" + text.text + "\" " + text.color);
        foreach (Image image in Object.FindObjectsOfType<Image>())
            if (image.enabled)
                Console.WriteLine("image " + image.name + " " + image.sprite + " " + image.color);
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            // UI objects are already listed through their texts and images, so only scene objects
            // are printed here.
            if (t is RectTransform)
                continue;
            TargetArrowNPC arrow = t.GetComponent<TargetArrowNPC>();
            Animator animator = t.GetComponent<Animator>();
            Console.WriteLine(t.name + " " + t.position + (arrow ? " arrow " + arrow.type : "") + (animator ? " MachineGunMode " + animator.GetBool("MachineGunMode") : ""));
        }
    }
}
