/*
 * Checks what happens when each item class reaches the player: anxiety changes by usage tier,
 * popups and text boxes, the effect list and badges, clashes between substances, speed changes,
 * and the badge countdown. It also covers falling through platforms, platform undersides and
 * player sounds. The constructor starts a game and sets anxiety to 50, so each expected value is
 * 50 plus the adjustments read from player.settings. Some tests change those settings in place to
 * reach branches the configured values would not.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemTests : SceneTest
{
    /// <summary>
    /// This is the same object the player reads, so changes to its entries here steer what the
    /// player applies next.
    /// </summary>
    InteractionSettingsObject settings;

    public ItemTests()
    {
        StartGame();
        settings = player.settings;
        // A middle value leaves room both ways, so neither the floor at 1 nor death at 100 hides
        // an adjustment.
        manager.anxiety = 50;
    }

    /// <summary>An item of that class touches the player, as the game hands it on.</summary>
    void Take(InteractableClass classification)
    {
        Interactable item = Spawn(classification, Vector3.zero);
        // The trigger is sent by hand, so the spawn position has no effect on the pickup.
        item.gameObject.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        // A taken item must be deactivated.
        Assert.False(item.gameObject.activeSelf);
    }

    void ClosePopup()
    {
        // Requiring an open popup before pressing Space makes a test fail if the step it expects
        // never showed one.
        Assert.True(manager.popupWindow.activeSelf);
        Press(KeyCode.Space);
    }

    bool TextBoxShows(PopupObject popup)
    {
        // The text box only counts when it shows this popup's textBoxImage, which tells popups
        // apart.
        return manager.textBox.activeSelf && manager.textBox.GetComponent<Image>().sprite == popup.textBoxImage;
    }

    [Fact]
    public void TakingAlcoholAppliesItsFirstTierAndAddsABadge()
    {
        Take(InteractableClass.Alcohol);

        // The first alcohol applies tier 0 of AlcoholUsage, records "Alcohol" once and adds one
        // badge.
        Assert.Equal(50 + settings.AlcoholUsage[0].anxietyAdjustment, manager.anxiety);
        Assert.True(TextBoxShows(player.firstAlcohol));
        Assert.Equal(new[] { "Alcohol" }, player.curEffectsList);
        Assert.Single(manager.currentBadges);
    }

    [Fact]
    public void EachAlcoholTakesTheTierOfItsCountAndADyingTierOverdoses()
    {
        // The second take applies tier 1 on top of tier 0 and shows secondAlcohol's text. It sets
        // the tumbling flag without killing.
        Take(InteractableClass.Alcohol);
        Take(InteractableClass.Alcohol);
        Assert.True(TextBoxShows(player.secondAlcohol));
        Assert.Equal(50 + settings.AlcoholUsage[0].anxietyAdjustment + settings.AlcoholUsage[1].anxietyAdjustment, manager.anxiety);
        Assert.True(player.GetComponent<Animator>().GetBool("IsTumbling"));
        Assert.False(IsDead);

        // With the configured settings, the third take shows the Overdose popup and kills.
        Take(InteractableClass.Alcohol);
        Assert.Same(player.Overdose.popupImage, manager.popupWindow.GetComponent<Image>().sprite);
        Assert.True(IsDead);
    }

    [Fact]
    public void PainkillerPopupShowsFirstTimeAndFromTheSecondInTheBodyOn()
    {
        // The first opioid shows InitialOpiod as a full popup.
        Take(InteractableClass.Opiod);
        Assert.Same(player.InitialOpiod.popupImage, manager.popupWindow.GetComponent<Image>().sprite);
        ClosePopup();

        // Clearing the effect list makes the next take the only one in the body. With the popup
        // already seen, neither window opens.
        player.curEffectsList.Clear();
        Take(InteractableClass.Opiod);
        Assert.False(manager.textBox.activeSelf || manager.popupWindow.activeSelf);

        // Turning off the tier 1 death lets the test see that a second opioid in the body brings
        // InitialOpiod back as a text box.
        settings.OpiodUsage[1].dies = false;
        Take(InteractableClass.Opiod);
        Assert.True(TextBoxShows(player.InitialOpiod));
    }

    [Fact]
    public void ClashesApplyTheirRulesAndPopups()
    {
        Take(InteractableClass.Alcohol);
        Take(InteractableClass.Benzo);
        Assert.Same(player.AlcoholAndDrugs.popupImage, manager.popupWindow.GetComponent<Image>().sprite);
        // The expected sum has alcohol's tier 0 and the clash adjustment but no benzo tier.
        Assert.Equal(50 + settings.AlcoholUsage[0].anxietyAdjustment + settings.AlcoholAndPainkillerClash.anxietyAdjustment, manager.anxiety);
        ClosePopup();

        // Dropping alcohol leaves only the benzo, and anxiety is reset. An opioid on top is then a
        // PainkillerComboClash, counted alone.
        player.curEffectsList.Remove("Alcohol");
        manager.anxiety = 50;
        Take(InteractableClass.Opiod);
        Assert.Same(player.CombinedDrugs.popupImage, manager.popupWindow.GetComponent<Image>().sprite);
        Assert.Equal(50 + settings.PainkillerComboClash.anxietyAdjustment, manager.anxiety);
        ClosePopup();

        // Once the clash is fatal, alcohol on top of the two painkillers kills.
        settings.AlcoholAndPainkillerClash.dies = true;
        Take(InteractableClass.Alcohol);
        Assert.True(IsDead);
    }

    [Fact]
    public void VegetableChangesAnxietyAndAddsNoBadge()
    {
        Take(InteractableClass.Vegetable);

        Assert.Equal(50 + settings.Vegetable.anxietyAdjustment, manager.anxiety);
        Assert.True(TextBoxShows(player.healthyChoice));
        // A vegetable leaves no effect entry and no badge.
        Assert.Empty(player.curEffectsList);
        Assert.Empty(manager.currentBadges);
    }

    [Fact]
    public void SpeedFollowsTheClashThenTheStrongerPainkillerThenAlcohol()
    {
        float first = player.character.m_MaxSpeed;
        // Sets the effect list, recomputes speed and returns the resulting m_MaxSpeed.
        float Speed(params string[] effects)
        {
            player.curEffectsList = effects.ToList();
            player.SpeedAdjustment();
            return player.character.m_MaxSpeed;
        }

        // Expected speeds have the form ±(1 − percent/100) × base, so a percent of 25 gives ±0.75
        // of base. An alcohol and opioid clash outranks everything else.
        Assert.Equal(-(1 - settings.AlcoholAndPainkillerClash.speedAdjustmentPercent / 100f) * first, Speed("Opiod", "Alcohol"));
        // Two opioids use OpiodUsage[1] even with a benzo present.
        Assert.Equal(-(1 - settings.OpiodUsage[1].speedAdjustmentPercent / 100f) * first, Speed("Benzo", "Opiod", "Opiod"));
        // A benzo with one opioid uses BenzoUsage[0] and is the only case with a positive sign.
        Assert.Equal((1 - settings.BenzoUsage[0].speedAdjustmentPercent / 100f) * first, Speed("Benzo", "Opiod"));
        // Four alcohols still use tier 2, so the tier index stops at 2.
        Assert.Equal(-(1 - settings.AlcoholUsage[2].speedAdjustmentPercent / 100f) * first, Speed("Alcohol", "Alcohol", "Alcohol", "Alcohol"));
        // An empty list restores the base speed, and a dead player gets 0 whatever the effects.
        Assert.Equal(first, Speed());

        player.Die();
        Assert.Equal(0, Speed("Alcohol"));
    }

    [Fact]
    public void BadgeCountsDownAndItsEffectLeavesTheBodyAtZero()
    {
        InteractableTypeObject alcohol = ObjectPool.inst.types.Single(t => t.classification == InteractableClass.Alcohol);
        float first = player.character.m_MaxSpeed;
        Take(InteractableClass.Alcohol);
        EffectBadge badge = manager.currentBadges[0].GetComponent<EffectBadge>();
        Assert.Same(alcohol.uiSprite, badge.GetComponent<Image>().sprite);
        Assert.Same(alcohol.uiBar, badge.fillImage.sprite);
        Assert.NotEqual(first, player.character.m_MaxSpeed);

        // Halfway through the type's duration the bar is about half full, checked to one decimal.
        Seconds(alcohol.duration / 2);
        Assert.Equal(0.5f, badge.fillImage.fillAmount, 1);
        Seconds(alcohol.duration / 2 + 0.1f);
        // Unity's overloaded == reports a destroyed object as null even though the reference
        // remains.
        Assert.True(badge == null);
        Assert.Empty(manager.currentBadges);
        Assert.Empty(player.curEffectsList);
        // At zero the effect leaves curEffectsList and the speed returns to base.
        Assert.Equal(first, player.character.m_MaxSpeed);
    }

    [Fact]
    public void BadgeOfADeadPlayerIsOnlyDisabled()
    {
        Take(InteractableClass.Alcohol);
        EffectBadge badge = manager.currentBadges[0].GetComponent<EffectBadge>();
        // The player dies 4 seconds in. 1.5 seconds later the badge must be disabled, not removed,
        // and the effect must still be listed.
        Seconds(4);
        player.Die();
        Seconds(1.5f);

        Assert.False(badge.enabled);
        Assert.Single(manager.currentBadges);
        Assert.Equal(new[] { "Alcohol" }, player.curEffectsList);
    }

    [Fact]
    public void FallingThroughCountsPassesAndRestoresCollidersAfterTheLastOrOnLanding()
    {
        BoxCollider2D[] platforms = Object.FindObjectsOfType<PlatformControl>().Select(p => p.GetComponent<BoxCollider2D>()).ToArray();
        Collider2D body = player.GetComponent<Collider2D>();
        // All platform colliders become triggers and tumbling starts.
        manager.FallThroughPlatforms(2);
        Assert.All(platforms, c => Assert.True(c.isTrigger));
        Assert.True(player.GetComponent<Animator>().GetBool("IsTumbling"));

        // With a count of 2, one enter and exit pair already ends the tumble. The colliders stay
        // triggers at 0.1 s and are solid again by 0.25 s.
        platforms[1].gameObject.SendMessage("OnTriggerEnter2D", body);
        Assert.True(player.GetComponent<Animator>().GetBool("IsTumbling"));
        platforms[1].gameObject.SendMessage("OnTriggerExit2D", body);
        Assert.False(player.GetComponent<Animator>().GetBool("IsTumbling"));
        Seconds(0.1f);
        Assert.All(platforms, c => Assert.True(c.isTrigger));
        Seconds(0.15f);
        Assert.All(platforms, c => Assert.False(c.isTrigger));

        manager.FallThroughPlatforms(3);
        // Single throws unless exactly one collider is tagged "Boundary". Placing the player 0.6
        // above it counts as landing, which ends the fall early with the "Thud" clip.
        player.transform.position = Object.FindObjectsOfType<BoxCollider2D>().Single(c => c.tag == "Boundary").transform.position + new Vector3(0, 0.6f, 0);
        Engine.Frame();
        Assert.False(player.GetComponent<Animator>().GetBool("IsTumbling"));
        Assert.Equal("Thud", player.GetComponent<PlayerSoundManager>().mainSource.clip.name);
        Seconds(0.25f);
        Assert.All(platforms, c => Assert.False(c.isTrigger));
    }

    [Fact]
    public void UndersideLiftsItsPlatformToLayerEightWhileThePlayerIsBelow()
    {
        PlatformUnderside underside = Find<PlatformUnderside>();
        Collider2D body = player.GetComponent<Collider2D>();
        player.transform.position = underside.transform.position;

        // Enter lifts the parent platform to layer 8 and exit returns it to 0. Stay lifts it
        // again, so a missed enter is made up on the next overlap.
        underside.gameObject.SendMessage("OnTriggerEnter2D", body);
        Assert.Equal(8, underside.transform.parent.gameObject.layer);
        underside.gameObject.SendMessage("OnTriggerExit2D", body);
        Assert.Equal(0, underside.transform.parent.gameObject.layer);
        underside.gameObject.SendMessage("OnTriggerStay2D", body);
        Assert.Equal(8, underside.transform.parent.gameObject.layer);
    }

    [Fact]
    public void SoundsPlayByKeyNullStopsJumpStatePlaysJumpAndPressureLoopsOverSeventyFive()
    {
        PlayerSoundManager sounds = player.GetComponent<PlayerSoundManager>();
        // Entering the jump state plays "Jump". A "Gulp" requested right after does not replace
        // it, but one requested 0.6 s later does.
        ScriptableObject.CreateInstance<JumpSound>().OnStateEnter(player.GetComponent<Animator>(), new AnimatorStateInfo(), 0);
        Assert.Equal("Jump", sounds.mainSource.clip.name);
        Assert.True(sounds.mainSource.isPlaying);
        sounds.Play("Gulp", false, 0);
        Assert.Equal("Jump", sounds.mainSource.clip.name);
        Seconds(0.6f);
        sounds.Play("Gulp", false, 0);
        Assert.Equal("Gulp", sounds.mainSource.clip.name);
        Assert.True(sounds.mainSource.isPlaying);

        // The key "NULL" clears the clip and stops the main source.
        sounds.Play("NULL", false, 0);
        Assert.Null(sounds.mainSource.clip);
        Assert.False(sounds.mainSource.isPlaying);

        // Anxiety above 75 starts "Pressure" looping on the second source within one frame.
        manager.anxiety = 80;
        Engine.Frame();
        Assert.Equal("Pressure", sounds.secondSource.clip.name);
        Assert.True(sounds.secondSource.loop && sounds.secondSource.isPlaying);
    }
}
