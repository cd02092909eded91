// Plays the host's part: builds the arena scene in code and runs it one frame at a time from the
// keys typed on standard input, printing what the screen shows after each line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Loads the scene through Build, then handles one input line per step until the input ends or
    /// a frame sets Engine.quit; quit is checked before ReadLine, so no further line is read once
    /// it is set.
    /// </summary>
    public static void Main()
    {
        Engine.Load(Build);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Keys held together, then how many frames to hold them (1 if none).
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A trailing number is the frame count: "W A 30" holds W and A for 30 frames, "W" or
            // an empty line runs 1 frame, and "W 0" runs none but still prints the screen.
            int frames = words.Length > 0 && int.TryParse(words[^1], out int n) ? n : 1;
            // Every word that parses as an integer is dropped, not only the last one; key names
            // match ignoring case, and an unknown name makes Enum.Parse throw, which ends the
            // program.
            var keys = words.Where(w => !int.TryParse(w, out _)).Select(w => Enum.Parse<KeyCode>(w, true)).ToArray();
            // Quit is checked between frames, so Escape stops the rest of a long hold.
            for (int i = 0; i < frames && !Engine.quit; i++)
            {
                Engine.Frame(keys);
            }
            Console.WriteLine(Screen());
        }
    }

    public static void Build()
    {
        // The crystal that theBoost names and whose sound every pickup plays, kept out of the ball's reach.
        var crystal = Body("Crystal", new Vector3(0, -50, 0), 0.5f, true);
        crystal.tag = "Boost";
        crystal.AddComponent<AudioSource>();
        crystal.AddComponent<Boost>();

        var player = Body("Player", new Vector3(0, 0.5f, 0), 0.5f, false);
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        var ball = player.AddComponent<MoveBall>();
        // The time text, the hold-H hint and the start text begin enabled; the small control text
        // and the controls list begin disabled.
        ball.speedText = Show<Text>("Time Text", true);
        ball.smallcontrol = Show<Text>("Small Control", false);
        ball.listImage = Show<RawImage>("Controls List", false);
        ball.HControlImage = Show<RawImage>("Hold H Hint", true);
        ball.startText = Show<Text>("Start Text", true).gameObject;
        ball.theBoost = crystal;

        var chaser = Body("Follow", new Vector3(-15, 0.5f, -15), 0.5f, true);
        var following = chaser.AddComponent<FollowingScript>();
        following.player = player;
        following.playerPos = player.transform;
        var trigger = chaser.AddComponent<TriggerFollower>();
        trigger.player = player;
        trigger.playerpos = player.transform;
        trigger.healthText = Show<Text>("Health Text", true);
        // Label and number are joined with no space, as in "Health100".
        trigger.healthText.text = "Health" + ball.health;

        var whirlwind = Body("Whirlwind", new Vector3(0, 0.65f, 0), 1, true);
        whirlwind.AddComponent<AudioSource>();
        var push = whirlwind.AddComponent<BoostPush>();
        push.speedtornado = 3;
        push.target = new Transform[10];
        for (int i = 0; i < 10; i++)
        {
            push.target[i] = new GameObject("Waypoint " + i).transform;
            // Ten waypoints 36 degrees apart on a circle of radius 20 round the origin: i = 0
            // gives (20, 0.65, 0), and i = 5 gives (-20, 0.65, about 0).
            push.target[i].position = new Vector3(20 * MathF.Cos(i * MathF.PI / 5), 0.65f, 20 * MathF.Sin(i * MathF.PI / 5));
        }

        var camera = new GameObject("Main Camera");
        // Starts 10 above and 10 behind the player's start at (0, 0.5, 0).
        camera.transform.position = new Vector3(0, 10.5f, -10);
        camera.AddComponent<CameraController>().player = player;
    }

    static GameObject Body(string name, Vector3 position, float radius, bool isTrigger)
    {
        var body = new GameObject(name);
        body.transform.position = position;
        var collider = body.AddComponent<Collider>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return body;
    }

    static T Show<T>(string name, bool enabled) where T : Behaviour, new()
    {
        var element = new GameObject(name).AddComponent<T>();
        element.enabled = enabled;
        return element;
    }

    /// <summary>
    /// Builds one line joined by " | ": the two texts, each overlay as shown or hidden (hidden also
    /// when nothing has that name), each position or "gone", then the number of crystal clones.
    /// </summary>
    static string Screen()
    {
        var shows = new[] { "Start Text", "Hold H Hint", "Controls List", "Small Control" }
            .Select(n => n + (GameObject.Find(n)?.GetComponent<Behaviour>().enabled == true ? " shown" : " hidden"));
        var places = new[] { "Player", "Follow", "Main Camera", "Whirlwind" }
            .Select(n => n + " " + (GameObject.Find(n)?.transform.position.ToString() ?? "gone"));
        var texts = new[] { "Time Text", "Health Text" }.Select(n => GameObject.Find(n).GetComponent<Text>().text);
        return string.Join(" | ", texts.Concat(shows).Concat(places)) + " | crystals " + Engine.objects.Count(o => o.name == "Crystal(Clone)");
    }
}
