using System;
using System.Globalization;
using Ibis.UI;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the host's part. Loads scene 0, then reads one command a line from standard
/// input until the input ends or the game quits.
/// </summary>
public static class Program
{
    const string Usage = "commands: wait S | mouse X Y | down | up | key NAME | button start | button quit";

    static bool quit;

    public static void Main()
    {
        // Makes float.TryParse accept "0.5" and makes status numbers print with a dot, whatever
        // the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.AddToBuild();
        Application.quitting += () => quit = true;
        SceneManager.LoadScene(0);
        Host.Frame();

        string line;
        // Stops at end of input, when ReadLine gives null, or once Application.quitting has fired.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces give no empty words, and a blank line is skipped.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Unknown commands and bad arguments print the usage, and the loop goes on.
            if (!Command(words)) Console.WriteLine(Usage);
        }
        Console.WriteLine(quit ? "The game quit." : "End of input.");
    }

    static bool Command(string[] words)
    {
        switch (words[0])
        {
            case "wait" when words.Length == 2 && float.TryParse(words[1], out var seconds):
                Host.Run(seconds);
                Console.WriteLine(Status());
                return true;
            case "mouse" when words.Length == 3 && float.TryParse(words[1], out var x) && float.TryParse(words[2], out var y):
                Host.MouseAt(x, y);
                return true;
            case "down":
            case "up":
                Host.MouseButton(words[0] == "down");
                return true;
            case "key" when words.Length == 2 && Enum.TryParse<KeyCode>(words[1], out var key):
                // Held for exactly one frame, then released.
                Host.Key(key, true);
                Host.Frame();
                Host.Key(key, false);
                return true;
            case "button" when words.Length == 2 && (words[1] == "start" || words[1] == "quit"):
                // With no active title, or buttons that can't be clicked, the command does nothing
                // but still counts as valid, so no usage is printed.
                var title = UnityEngine.Object.FindAnyObjectByType<Title>();
                // A click reaches the buttons only while their canvas group blocks raycasts.
                if (title == null || !title.buttonsCanvasGroup.blocksRaycasts) return true;
                if (words[1] == "start") title.StartGame();
                else title.QuitGame();
                return true;
        }
        return false;
    }

    static string Status()
    {
        var scene = SceneManager.GetActiveScene().name;
        var status = $"[{Time.time:F2}s] {scene}";
        var manager = UnityEngine.Object.FindAnyObjectByType<GameManager>();
        if (manager == null)
        {
            var fade = UnityEngine.Object.FindAnyObjectByType<TweenPanel>();
            return fade == null ? status : $"{status} | fade {fade.canvasGroup.alpha:F2}";
        }
        var player = manager.Player;
        // Win is checked first; with both fades at zero the end is none.
        var end = manager.WinFade.canvasGroup.alpha > 0f ? "win" : manager.DeadFade.canvasGroup.alpha > 0f ? "dead" : "none";
        return $"{status} | height {manager.PlayerVerticalPosition():F2} at {player.transform.position} health {player.Health:F0}"
            + $" bubble {player.BubbleTransform.localScale.x:F2} view {manager.Camera.Lens.OrthographicSize:F2}"
            + $" light {manager.Light.pointLightOuterRadius:F2} altura {AkUnitySoundEngine.GetRTPCValue("altura", manager.MusicObject.gameObject):F1}"
            + $" gameOver {manager.GameOver} end {end}";
    }
}
