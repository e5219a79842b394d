/*
 * Loads the menu scene and checks its Start and Exit buttons, the empty high-score text and the
 * wrapping instructions screens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void StartLoadsTheGameAndExitQuits()
    {
        SceneManager.LoadScene(0);
        MainMenu menu = Find<MainMenu>();

        menu.ExitGame();
        Assert.True(Engine.HasQuit);
        // Engine state carries over between tests, so the quit flag is cleared before going on.
        Engine.HasQuit = false;

        menu.StartGame();
        Assert.Null(Find<MainMenu>());
        Assert.NotNull(Find<GameManager>());
    }

    [Fact]
    public void HighScoresShowDashesWhereNoScoreIsSaved()
    {
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(0);
        // With no saved prefs, each of the five ranks reads "---".
        Assert.Contains("1: ---\n2: ---\n3: ---\n4: ---\n5: ---", Find<HighScoreDisplay>().GetComponent<Text>().text);
    }

    [Fact]
    public void InstructionsStartAtTheFirstScreenAndWrapBothWays()
    {
        SceneManager.LoadScene(0);
        InstructionsScreen screen = Find<InstructionsScreen>();
        Image image = screen.GetComponent<Image>();

        screen.Init();
        Assert.Same(screen.instructionsScreens[0], image.sprite);

        // With three screens, Previous from 0 wraps to 2 and Next from 2 wraps back to 0.
        screen.Previous();
        Assert.Equal(2, screen.index);
        Assert.Same(screen.instructionsScreens[2], image.sprite);
        screen.Next();
        Assert.Equal(0, screen.index);
        screen.Next();
        Assert.Same(screen.instructionsScreens[1], image.sprite);
    }
}
