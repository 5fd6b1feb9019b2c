// The host's part: the frame loop at 50 frames a second, with the touches and button presses that a player's commands give.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Session
{
    const float FrameTime = 0.02f;
    static float? heldX;
    static TouchPhase heldPhase;

    /// <summary>Starts the game afresh on the first scene.</summary>
    public static void Start()
    {
        Host.Reset();
        heldX = null;
        Scenes.Register();
        Host.Load(0);
    }

    /// <summary>Carries out one command line and returns what the screen then shows, or a line saying why it could not.</summary>
    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float number = 0;
        // Every command but click ends in a number.
        if (words.Length == 0 || words.Length > 1 && words[0] != "click" && !float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            return $"Unknown command: {line}";
        switch (words[0])
        {
            case "click" when words.Length == 2:
                var button = GameObject.Find(words[1])?.GetComponent<Button>();
                if (button == null) return $"No active button named {words[1]}";
                button.onClick.Invoke();
                Frame();
                break;
            case "scroll" when words.Length == 3:
                var scrollbar = GameObject.Find(words[1])?.GetComponent<Scrollbar>();
                if (scrollbar == null) return $"No active scrollbar named {words[1]}";
                scrollbar.value = number;
                Frame();
                break;
            case "hold" when words.Length == 2:
                heldX = number;
                heldPhase = TouchPhase.Began;
                Frame();
                break;
            case "release" when words.Length == 1:
                if (heldX == null) return "No finger is held";
                heldPhase = TouchPhase.Ended;
                Frame();
                heldX = null;
                break;
            case "tap" when words.Length == 2 || words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _):
                var x = float.Parse(words[1], CultureInfo.InvariantCulture);
                for (int i = 0; i < (words.Length == 3 ? number : 1); i++)
                {
                    Frame(new Touch { fingerId = 1, phase = TouchPhase.Began, position = new Vector2(x, 500) });
                    Frame(new Touch { fingerId = 1, phase = TouchPhase.Ended, position = new Vector2(x, 500) });
                }
                break;
            case "wait" when words.Length == 2:
                for (int i = 0; i < Math.Round(number / FrameTime); i++) Frame();
                break;
            default:
                return $"Unknown command: {line}";
        }
        return Screen();
    }

    static void Frame(params Touch[] touches)
    {
        var all = new List<Touch>(touches);
        if (heldX is float x)
        {
            all.Add(new Touch { fingerId = 0, phase = heldPhase, position = new Vector2(x, 500) });
            heldPhase = TouchPhase.Stationary;
        }
        Input.touches = all.ToArray();
        Host.Frame(FrameTime);
    }

    /// <summary>The scene's name, the active texts, buttons and scrollbars, what OnGUI drew and, in the game, the player.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder($"[{SceneManager.GetActiveScene().name}]\n");
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
            screen.Append($"  {text.name}: {text.text}\n");
        var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.name);
        screen.Append($"  Buttons: {string.Join(", ", buttons)}\n");
        foreach (var scrollbar in UnityEngine.Object.FindObjectsOfType<Scrollbar>())
            screen.Append(FormattableString.Invariant($"  {scrollbar.name}: {scrollbar.value:0.00}\n"));
        foreach (var label in GUI.Drawn)
            screen.Append($"  {label}\n");
        var player = UnityEngine.Object.FindObjectOfType<PlayerController>();
        if (player != null)
        {
            var game = GameManager.Instance;
            screen.Append(FormattableString.Invariant(
                $"  Player: {player.CurrentState} at {player.transform.position}, armour {game.HasArmor}, boost {game._currentAccelTime:0.0} s, trap view {game._currentTrapView:0.0} s\n"));
        }
        return screen.ToString();
    }
}
