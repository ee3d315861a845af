// The host's part: the one short example that starts the game. It queues StoreFront, reads
// commands, one a line, from standard input, runs frames of 1/60 s, and prints what the screen
// shows. It ends at the end of input or when the game quits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        var game = new Game();
        string line;
        while (!game.Over && (line = Console.ReadLine()) != null)
        {
            Console.Write(game.Run(line));
        }
    }
}

public class Game
{
    const string Usage = "commands: hold Horizontal|Vertical VALUE, press Pickup|Dash|Cancel, wait SECONDS, click METHOD, look\n";
    static readonly string[] Axes = { "Horizontal", "Vertical" };
    static readonly string[] Buttons = { "Pickup", "Dash", "Cancel" };

    public Game()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineHost.Reset();
        Scenes.Register();
        SceneManager.LoadScene("StoreFront");
        Settle();
    }

    public bool Over => EngineHost.QuitRequested;

    /// <summary>Runs frames until every queued scene is built.</summary>
    void Settle()
    {
        while (!Over && SceneManager.GetAllScenes().Any(s => !s.isLoaded)) EngineHost.RunFrame();
    }

    /// <summary>Runs one command and returns what it prints.</summary>
    public string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var verb = words.Length > 0 ? words[0] : "";
        float number = 0;
        var numeric = words.Length > 1 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        switch (verb)
        {
            case "hold" when words.Length == 3 && numeric && Axes.Contains(words[1]):
                EngineHost.HoldAxis(words[1], number);
                return "";
            case "press" when words.Length == 2 && Buttons.Contains(words[1]):
                EngineHost.Press(words[1]);
                EngineHost.RunFrame();
                return "";
            case "wait" when words.Length == 2 && numeric && number >= 0:
                for (var frames = (int)Math.Round(number / Time.deltaTime); frames > 0 && !Over; frames--) EngineHost.RunFrame();
                return "";
            case "click" when words.Length == 2:
                return Click(words[1]);
            case "look" when words.Length == 1:
                return Look();
        }
        return Usage;
    }

    /// <summary>A UI button: calls the public method of that name on the loaded behaviour that has it.</summary>
    string Click(string method)
    {
        foreach (var behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            var found = behaviour.GetType().GetMethod(method, Type.EmptyTypes);
            if (found != null && found.DeclaringType.Assembly != typeof(MonoBehaviour).Assembly)
            {
                found.Invoke(behaviour, null);
                EngineHost.RunFrame();
                Settle();
                return "";
            }
        }
        return $"no loaded behaviour has a button method {method}\n";
    }

    string Look()
    {
        var screen = new StringBuilder();
        var scenes = SceneManager.GetAllScenes().Select(s => s.name);
        screen.AppendLine(FormattableString.Invariant($"scenes: {string.Join(", ", scenes)}; time {Time.time:0.00} s"));
        foreach (var transform in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            var shows = new List<string>();
            foreach (var component in transform.GetComponents<Component>())
            {
                switch (component)
                {
                    case SpriteRenderer r when r.enabled:
                        shows.Add(Drawn(r.sprite, r.color) + (r.flipX ? " flipX" : ""));
                        break;
                    case Renderer r when r.enabled:
                        shows.Add($"offset={r.material.GetTextureOffset("_MainTex")}");
                        break;
                    case Image image when image.enabled:
                        shows.Add(Drawn(image.sprite, image.color));
                        break;
                    case TMP_Text text when text.enabled:
                        shows.Add($"text=\"{text.text}\"");
                        break;
                    case ParticleSystem particles when particles.isPlaying:
                        shows.Add($"rate={particles.emission.rateOverTime.constant:0.##} speed={particles.main.startSpeed.constant:0.##}");
                        break;
                }
            }
            if (shows.Count == 0) continue;
            var angle = transform.rotation.eulerAngles.z;
            var scale = transform.lossyScale;
            screen.Append($"{transform.gameObject.name} {transform.position}");
            if (angle != 0) screen.Append($" rot={angle:0.#}");
            if (scale.x != 1 || scale.y != 1) screen.Append($" scale={scale}");
            screen.AppendLine(" " + string.Join(" ", shows));
        }
        return screen.ToString();
    }

    static string Drawn(Sprite sprite, Color c)
    {
        int Byte(float f) => (int)Math.Round(Mathf.Clamp01(f) * 255);
        return $"sprite={sprite?.name ?? "none"} tint=#{Byte(c.r):X2}{Byte(c.g):X2}{Byte(c.b):X2}{Byte(c.a):X2}";
    }
}
