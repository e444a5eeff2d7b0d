/*
 * Drives the game from standard input. It registers the scenes, loads the scene named by the first
 * argument or else the title, runs 30 frames and prints a status line. Each further line is one
 * command followed by a run of frames and another status line. The commands are "wait N", "select
 * I", an axis name with a value, or any other word, which is pressed as a button. Run records the
 * clips of sources on the GameSessionHook object that start playing, and Print lists them and then
 * forgets them. Input ends at end of stream or on a "quit" line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part: builds the scenes, runs the frames and feeds the input, one command a
/// line, then prints one status line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every source already reported. AudioManager adds a new source for each Play, so each play is
    /// listed once, on the first frame it is seen playing.
    /// </summary>
    static HashSet<AudioSource> _heard = new HashSet<AudioSource>();
    static List<string> _sounds = new List<string>();

    public static void Main(string[] args)
    {
        Scenes.Register();
        Screen.resolutions = new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
        SceneManager.LoadScene(args.Length > 0 ? args[0] : Scenes.Title);
        Run(30);
        Print();

        Player input = ReInput.players.GetPlayer(0);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;

            // Commands other than wait advance 30 frames; "wait 5" runs just 5.
            int frames = 30;
            if (words[0] == "wait")
                frames = int.Parse(words[1]);
            else if (words[0] == "select")
                Canvas().optionsContainer.options[int.Parse(words[1])].button.Select();
            else if (words[0] == "Horizontal" || words[0] == "Vertical")
                input.SetAxis(words[0], float.Parse(words[1]));
            else
                input.Press(words[0]);

            Run(frames);
            Print();
        }

        EngineHost.Quit();
        Console.WriteLine("quit: session inited " + Game.Session.inited);
    }

    static GameCanvas Canvas()
    {
        // Prefers the title canvas while one is recorded, otherwise the session's gameplay canvas.
        return Game.Session.titleCanvas != null ? Game.Session.titleCanvas : Game.Session.gameCanvas;
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineHost.Frame();
            foreach (AudioSource source in GameObject.FindObjectOfType<GameSessionHook>().GetComponents<AudioSource>())
                if (source.isPlaying && _heard.Add(source))
                    _sounds.Add(source.clip.name);
        }
    }

    static void Print()
    {
        string player = "none";
        if (Game.Session.gameplayInited)
        {
            Character character = Game.Session.playerAvatar.character;
            player = string.Format("({0:0.00}, {1:0.00}) {2} {3}", character.transform.position.x, character.transform.position.y,
                character.horizontalDirection, character.verticalDirection);
        }
        GameCanvas canvas = Canvas();
        Console.WriteLine("scene {0} | player {1} | paused {2} | options {3} | prompts {4} | sounds {5}",
            SceneManager.GetActiveScene().name, player, Game.Session.paused,
            string.Join(", ", canvas.optionsContainer.options.Select(o => o.optionType + " " + o.label.text)),
            string.Join(", ", new[] { canvas.statusContainer.selectLabel, canvas.statusContainer.altLabel, canvas.statusContainer.cancelLabel, canvas.statusContainer.startLabel }.Select(t => t.text ?? "-")),
            string.Join(", ", _sounds));
        // Cleared so that each status line lists only the sounds started since the one before.
        _sounds.Clear();
    }
}
