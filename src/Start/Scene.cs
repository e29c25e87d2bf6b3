// The start: does Unity's and the scene's part. It builds what the game's scene holds,
// then reads one command a line, runs the frames and prints what changed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public KeyScript[] Keys;
    public GameObject Mouse;
    public PawScript Paw;
    public GameManagerScript Game;
    public RespawnScript Respawn;

    public static void Main()
    {
        var scene = new Scene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            foreach (var change in scene.Do(line))
            {
                Console.WriteLine(change);
            }
        }
    }

    public Scene()
    {
        // The engine's object list, coroutines, input and clock are static, so they are cleared
        // first; otherwise objects from an earlier scene would keep getting Start and Update
        // calls.
        PlayerLoop.Reset();
        // Made before any key: KeyScript.Awake reads it.
        var keyManager = new GameObject().AddComponent<KeyManager>();
        // Both sounds start inactive, so the state lines report them as off until something
        // activates them.
        keyManager.m_KeyPressed = Sound();
        keyManager.m_KeyUpWithMouse = Sound();
        // The camera sits 20 units up and looks down, so a screen point of (300, 200, 0) maps to
        // the world point (3, 20, 2).
        new GameObject().AddComponent<Camera>().transform.position = new Vector3(0, 20, 0);

        // The tag lets CompareTag("Ball") recognise the mouse.
        Mouse = new GameObject { tag = "Ball" };
        Mouse.AddComponent<Rigidbody>();
        Mouse.AddComponent<Collider>();
        Mouse.AddComponent<BallScript>();
        // AddComponent calls Awake at once, so GameManagerScript.Instance is already set when this
        // line returns.
        Game = new GameObject().AddComponent<GameManagerScript>();
        Game.BallPlayer = Mouse;
        Respawn = new GameObject().AddComponent<RespawnScript>();
        Respawn.Spawnpoint = new GameObject().transform;
        // The mouse starts on the spawn point at (-2, 1, 0).
        Respawn.Spawnpoint.position = Mouse.transform.position = new Vector3(-2, 1, 0);

        Paw = new GameObject().AddComponent<PawScript>();
        Paw.gameObject.AddComponent<Collider>();
        Paw.transform.position = new Vector3(0, 5, 0);
        // Both cooldown text fields get real Text components rather than being left null.
        Paw.attackOneCooldownText = new GameObject().AddComponent<Text>();
        Paw.attackTwoCooldownText = new GameObject().AddComponent<Text>();

        // A row of keys, two units apart, ending in HOME.
        Keys = new[] { KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.F, KeyCode.Home }.Select((code, i) =>
        {
            var key = new GameObject();
            // Key i sits at x = 2i, so A is at 0 and HOME is at 8.
            key.transform.position = new Vector3(2 * i, 0, 0);
            var script = key.AddComponent<KeyScript>();
            script.m_MyKey = code;
            return script;
        }).ToArray();
    }

    static AudioSource Sound()
    {
        var sound = new GameObject().AddComponent<AudioSource>();
        sound.gameObject.SetActive(false);
        return sound;
    }

    // Carries out one command, then runs one frame, or N for "wait N"; returns what changed.
    public IEnumerable<string> Do(string line)
    {
        // This snapshot is compared with the one taken after the frames.
        var before = State();
        // An empty or blank line leaves no words, so words[0] throws IndexOutOfRangeException and
        // the catch reports it.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var frames = 1;
        try
        {
            switch (words[0])
            {
                // A press lasts one frame, because Frame clears the input events after Update.
                case "press": Input.Press(Key(words[1]).m_MyKey); break;
                case "release": Input.Release(Key(words[1]).m_MyKey); break;
                case "move": Input.mousePosition = new Vector3(int.Parse(words[1]), int.Parse(words[2]), 0); break;
                case "click": Input.Click(int.Parse(words[1])); break;
                case "land":
                    // The mouse is placed one unit above the key before the collision message is
                    // sent.
                    Mouse.transform.position = Key(words[1]).transform.position + Vector3.up;
                    Touch(Key(words[1]).gameObject, "OnCollisionEnter");
                    break;
                case "leave": Touch(Key(words[1]).gameObject, "OnCollisionExit"); break;
                case "touch": Touch(Paw.gameObject, "OnCollisionEnter"); break;
                case "fall": Respawn.gameObject.SendMessage("OnTriggerEnter", Mouse.GetComponent<Collider>()); break;
                // With wait 0 or a negative count, the loop below runs no frames, so nothing
                // changes.
                case "wait": frames = int.Parse(words[1]); break;
                // Unknown commands throw FormatException so that they share the catch below.
                default: throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException || e is InvalidOperationException)
        {
            // A line that cannot be read returns before any frame runs.
            return new[] { "cannot read: " + line };
        }
        for (var i = 0; i < frames; i++)
        {
            PlayerLoop.Frame();
        }
        // Except keeps only the lines that are new after the frames; for example, a changed key
        // height reports only that key's new line.
        return State().Except(before);
    }

    // The key on the board with that name; InvalidOperationException if there is none.
    KeyScript Key(string name) => Keys.First(k => k.m_MyKey.ToString().Equals(name, StringComparison.OrdinalIgnoreCase));

    // The mouse's collider touches the target.
    void Touch(GameObject target, string message) => target.SendMessage(message, new Collision { collider = Mouse.GetComponent<Collider>() });

    static string On(AudioSource sound) => sound.gameObject.activeSelf ? "on" : "off";

    /// <summary>
    /// One line per key, then the mouse, paw, sounds and score, with numbers shown to two decimals.
    /// </summary>
    string[] State() => Keys.Select(k => $"key {k.m_MyKey} at height {k.transform.position.y:0.00}")
        .Append($"mouse at {Mouse.transform.position}, velocity {Mouse.GetComponent<Rigidbody>().velocity}")
        .Append($"paw at {Paw.transform.position}")
        .Append($"sounds: key pressed {On(KeyManager.Instance.m_KeyPressed)}, bounce {On(KeyManager.Instance.m_KeyUpWithMouse)}")
        .Append($"score: mouse {Game.MouseScore}, cat {Game.CatScore}")
        .ToArray();
}
