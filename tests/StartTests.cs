/*
 * Leaves a started game without input through Host.Play(120) and expects anxiety 100, game over
 * and death.
 */
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void StartedGameWithNoInputReachesAnxietyHundredAndGameOver()
    {
        StartGame();

        Host.Play(120);

        Assert.True(manager.anxiety >= 100);
        Assert.True(manager.gameOverWindow.activeSelf);
        Assert.True(IsDead);
    }
}
