/*
 * The start: does the engine's part and no more. It loads the menu, prints the high scores, clicks
 * Start and then Begin as the buttons would, and runs the game with no other input, pressing Space
 * when a popup window pauses it, until the game-over or score window shows.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Console.WriteLine(UnityEngine.Object.FindObjectOfType<HighScoreDisplay>().GetComponent<Text>().text);
        UnityEngine.Object.FindObjectOfType<MainMenu>().StartGame();
        UnityEngine.Object.FindObjectOfType<StartControl>().Begin();
        Play(120);

        GameManager manager = GameManager.inst;
        GameObject[] windows = { manager.pauseWindow, manager.popupWindow, manager.scoreWindow, manager.textBox, manager.gameOverWindow };
        Console.WriteLine("Anxiety: " + manager.anxiety);
        Console.WriteLine("Windows showing: " + string.Join(", ", windows.Where(w => w.activeSelf).Select(w => w.name)));
        Console.WriteLine("Player dead: " + manager.player.GetComponent<Animator>().GetBool("IsDead"));
    }

    /// <summary>Runs frames for at most that many seconds' worth, pressing Space while a popup
    /// window pauses the game, until the game-over or score window shows or the program quits.</summary>
    public static void Play(float seconds)
    {
        for (int i = 0; i < seconds / Engine.FrameTime && !Engine.HasQuit; i++)
        {
            GameManager manager = GameManager.inst;
            if (manager.gameOverWindow.activeSelf || manager.scoreWindow.activeSelf)
            {
                return;
            }
            if (manager.popupWindow.activeSelf && manager.isPaused)
            {
                Engine.Press(KeyCode.Space);
            }
            Engine.Frame();
        }
    }
}
