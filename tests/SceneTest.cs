using System.Linq;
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

    /// <summary>An item of that class, made and set going as the pool does.</summary>
    protected static Interactable Spawn(InteractableClass classification, Vector3 position)
    {
        Interactable item = Object.Instantiate(ObjectPool.inst.interactablePrefab, position, Quaternion.identity).GetComponent<Interactable>();
        item.type = ObjectPool.inst.types.Single(t => t.classification == classification);
        item.Init();
        return item;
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
