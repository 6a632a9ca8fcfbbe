using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: reads one line a step, "SECONDS [X Y] [roll] [jump]", holds that input for that long
/// while the frames run, then prints a status line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Arena.Load();
        // The scene wakes, and enables the input actions, before the player's first input.
        PlayerLoop.Step();
        float elapsed = 0f;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            float seconds = Number(words[0]);
            bool hasMove = words.Length > 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _);
            Arena.Hold(hasMove ? Number(words[1]) : 0f, hasMove ? Number(words[2]) : 0f, words.Contains("roll"), words.Contains("jump"));
            PlayerLoop.Run(seconds);
            elapsed += seconds;
            Console.WriteLine(Status(elapsed));
        }
    }

    private static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Time since start, the clock, the player's position and state, the hazards in the scene and
    /// the restarts, e.g. "12.0s 01:48 player (5.0, 0.0) walking arrows 4 meteors 0 markers 0 firing 0/8 restarts 0".
    /// </summary>
    private static string Status(float elapsed)
    {
        GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
        GameObject player = roots.First(obj => obj.name == "Player");
        Animator animator = player.GetComponent<Animator>();
        string state = animator.GetBool("isRolling") ? "rolling" : animator.GetBool("isWalking") ? "walking" : "idle";
        string clock = roots.First(obj => obj.name == "Timer").GetComponent<TextMeshProUGUI>().text;
        GameObject[] flameThrowers = roots.Where(obj => obj.name == "FlameThrower").ToArray();
        return string.Format(CultureInfo.InvariantCulture, "{0:F1}s {1} player {2} {3} arrows {4} meteors {5} markers {6} firing {7}/{8} restarts {9}",
            elapsed, clock, (Vector2)player.transform.position, state,
            roots.Count(obj => obj.name == "Arrow(Clone)"), roots.Count(obj => obj.name == "Meteor(Clone)"), roots.Count(obj => obj.name == "Marker(Clone)"),
            flameThrowers.Count(obj => obj.GetComponent<Animator>().GetBool("isFire")), flameThrowers.Length, Arena.loads - 1);
    }
}
