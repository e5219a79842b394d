using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the scenes as example/ does and starts the game as the menu's buttons do.</summary>
public abstract class SceneTest
{
    protected GameManager manager;
    protected Player player;

    protected SceneTest()
    {
        Scenes.Register();
    }

    /// <summary>Scene 1 as the menu's Start button loads it, before Begin.</summary>
    protected void LoadGame()
    {
        SceneManager.LoadScene(0);
        Find<MainMenu>().StartGame();
        Engine.Frame();
        manager = GameManager.inst;
        player = manager.player;
    }

    protected void StartGame()
    {
        LoadGame();
        Find<StartControl>().Begin();
    }

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    protected static void Press(object keyOrButton)
    {
        Engine.Press(keyOrButton);
        Engine.Frame();
    }

    protected static void Seconds(float seconds)
    {
        Engine.Frames((int)System.Math.Round(seconds / Engine.FrameTime));
    }

    protected bool IsDead
    {
        get { return player.GetComponent<Animator>().GetBool("IsDead"); }
    }
}
