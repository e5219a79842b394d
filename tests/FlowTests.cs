/*
 * Drives whole game sessions through the SceneTest helpers and checks the flow around play: the
 * start screen, pausing, popups, anxiety gain and its bounds, death, winning, and the saved
 * high-score list. Each test loads the scenes again with StartGame or LoadGame, then advances
 * frames or presses keys and reads the state of the GameManager and Player.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlowTests : SceneTest
{
    [Fact]
    public void StartScreenFreezesTimeAndAnxietyUntilBegin()
    {
        // LoadGame stops before StartControl.Begin, so the game is still waiting on its start
        // screen.
        LoadGame();
        Engine.Frames(50);
        // While frozen, 50 frames must add exactly nothing to level time and leave anxiety no
        // higher than 1.
        Assert.Equal(0, Time.timeSinceLevelLoad);
        Assert.True(manager.anxiety <= 1);

        Find<StartControl>().Begin();
        Engine.Frames(50);
        // After Begin, the same 50 frames must count as more than 0.9 seconds of level time.
        Assert.True(Time.timeSinceLevelLoad > 0.9f);
        Assert.True(manager.anxiety > 1);
    }

    [Fact]
    public void EscapePausesAndResumesReturnResumesSpaceClosesAPopup()
    {
        StartGame();
        // Escape toggles pausing. The first press opens the pause window with timeScale 0, and the
        // second press restores timeScale 1.
        Press(KeyCode.Escape);
        Assert.True(manager.isPaused && manager.pauseWindow.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Press(KeyCode.Escape);
        Assert.False(manager.isPaused || manager.pauseWindow.activeSelf);
        Assert.Equal(1, Time.timeScale);

        Press(KeyCode.Escape);
        // Return while paused resumes as well.
        Press(KeyCode.Return);
        Assert.False(manager.isPaused);

        // An open popup counts as paused, and Space both closes it and clears isPaused.
        manager.ShowPopup(player.story);
        Assert.True(manager.isPaused && manager.popupWindow.activeSelf);
        Press(KeyCode.Space);
        Assert.False(manager.isPaused || manager.popupWindow.activeSelf);
    }

    [Fact]
    public void ResumingOverTheScoreWindowLoadsTheMenu()
    {
        StartGame();
        manager.ShowScore();
        // Escape resumes, but with the score window up that resume loads the menu scene, so a
        // MainMenu exists afterwards.
        Press(KeyCode.Escape);
        Assert.NotNull(Find<MainMenu>());
    }

    [Fact]
    public void AnxietyRisesOnlyWhileNotPausedAndGainIsOn()
    {
        StartGame();
        float before = manager.anxiety;
        Seconds(1);
        // One second of play adds naturalAnxietyGainPerSecond. The comparison is to three decimals
        // because the gain is summed over many frames.
        Assert.Equal(before + manager.naturalAnxietyGainPerSecond, manager.anxiety, 3);

        manager.Pause();
        before = manager.anxiety;
        Engine.Frames(10);
        Assert.Equal(before, manager.anxiety);

        manager.Resume();
        // With increaseAnxiety off, unpaused frames must also leave anxiety unchanged.
        manager.increaseAnxiety = false;
        Engine.Frames(10);
        Assert.Equal(before, manager.anxiety);
    }

    [Fact]
    public void AlterAnxietyFillsTheIndicatorFloorsAtOneAndKillsAtHundred()
    {
        StartGame();
        manager.AlterAnxiety(40);
        // Fill is anxiety over 100, so an anxiety of 45 gives a fill of 0.45.
        Assert.Equal(manager.anxiety / 100f, manager.anxietyIndicator.GetComponent<Image>().fillAmount);

        // A change far below zero stops at 1, not at 0.
        manager.AlterAnxiety(-1000);
        Assert.Equal(1, manager.anxiety);

        // Going past 100 opens the popup window with AnxietyPopup's image and sets the death flag.
        manager.AlterAnxiety(200);
        Assert.True(manager.popupWindow.activeSelf);
        Assert.Same(manager.AnxietyPopup.popupImage, manager.popupWindow.GetComponent<Image>().sprite);
        Assert.True(IsDead);
    }

    [Fact]
    public void ShownOrTextOnlyPopupsShowTheTextBoxForOneSecond()
    {
        StartGame();
        // The first showing opens the full popup, which Space closes. The second showing of the
        // same popup only uses the text box with its textBoxImage.
        manager.ShowPopup(player.InitialBenzo);
        Press(KeyCode.Space);

        manager.ShowPopup(player.InitialBenzo);
        Assert.False(manager.popupWindow.activeSelf);
        Assert.True(manager.textBox.activeSelf);
        Assert.Same(player.InitialBenzo.textBoxImage, manager.textBox.GetComponent<Image>().sprite);

        // healthyChoice goes straight to the text box without pausing. The checks at 0.9 and 1.1
        // seconds bracket its one-second display.
        manager.ShowPopup(player.healthyChoice);
        Assert.False(manager.isPaused);
        Seconds(0.9f);
        Assert.True(manager.textBox.activeSelf);
        Seconds(0.2f);
        Assert.False(manager.textBox.activeSelf);
    }

    [Fact]
    public void DyingShowsGameOverTwoSecondsLaterAndRestartOrQuitLoadsAScene()
    {
        StartGame();
        // Die stops anxiety gain at once, while the game-over window waits two seconds, checked on
        // either side at 1.9 and 2.1.
        player.Die();
        Assert.False(manager.increaseAnxiety);
        Seconds(1.9f);
        Assert.False(manager.gameOverWindow.activeSelf);
        Seconds(0.2f);
        Assert.True(manager.gameOverWindow.activeSelf && manager.isPaused);

        manager.RestartOrQuit(0);
        Assert.NotNull(Find<MainMenu>());
    }

    [Fact]
    public void NirvanaStationWinsLiftsThePlayerToTheSunAndShowsTheTime()
    {
        StartGame();
        // The first pool type is handed to AddUI before the station fires, so the empty-badge
        // check afterwards tests that the station cleared the list.
        manager.AddUI(Find<ObjectPool>().types[0]);
        // Single throws unless exactly one HealthStation has a popup named "Nirvana".
        HealthStation nirvana = Object.FindObjectsOfType<HealthStation>().Single(s => s.popup.name == "Nirvana");

        // SendMessage calls the trigger handler directly, just as physics would while the player
        // overlaps the station.
        nirvana.gameObject.SendMessage("OnTriggerStay2D", player.GetComponent<Collider2D>());
        Assert.Equal(0, manager.anxiety);
        Assert.Empty(manager.currentBadges);

        Host.Play(60);
        Assert.True(manager.scoreWindow.activeSelf);
        // The player must end within 0.2 units of sunPosition after the lift.
        Assert.True(Vector2.Distance(player.transform.position, player.sunPosition) <= 0.2f);
        // The shown time is level time rounded to whole seconds, so 41.6 s reads "42 Seconds".
        int seconds = Mathf.RoundToInt(Time.timeSinceLevelLoad);
        Assert.Equal(seconds + " Seconds", manager.scoreText.text);
    }

    [Fact]
    public void RecordScoreKeepsTheFiveLowestTimesInOrderAndTheMenuShowsThem()
    {
        PlayerPrefs.DeleteAll();
        // Six runs of different lengths each call ShowScore. Only the five lowest times may
        // survive, so 9 is dropped and the rest are stored in ascending order.
        foreach (float seconds in new[] { 7f, 3f, 9f, 5f, 1f, 8f })
        {
            StartGame();
            Seconds(seconds);
            manager.ShowScore();
        }

        string[] keys = { "ScoreOne", "ScoreTwo", "ScoreThree", "ScoreFour", "ScoreFive" };
        // Seconds rounds to whole frames, so each stored integer equals its run's length.
        Assert.Equal(new[] { 1, 3, 5, 7, 8 }, keys.Select(PlayerPrefs.GetInt));
        manager.RestartOrQuit(0);
        // The menu lists the saved times as "rank: seconds" lines.
        Assert.Contains("1: 1\n2: 3\n3: 5\n4: 7\n5: 8", Find<HighScoreDisplay>().GetComponent<Text>().text);
    }
}
