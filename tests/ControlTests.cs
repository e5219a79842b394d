using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ControlTests : SceneTest
{
    public ControlTests()
    {
        StartGame();
    }

    /// <summary>
    /// Checks the condition before each frame and once more after the loop. It returns true if the
    /// condition already holds, and false only if it still fails after the given number of frames.
    /// </summary>
    static bool RunsUntil(Func<bool> condition, int frames)
    {
        for (int i = 0; i < frames && !condition(); i++)
        {
            Engine.Frame();
        }
        return condition();
    }

    /// <summary>
    /// Swaps the console writer for a string buffer while the action runs and restores it in
    /// finally, so a failing assertion inside the action doesn't leave the console redirected;
    /// returns the text written meanwhile.
    /// </summary>
    static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void RestingHidesThePlayerAndLowersAnxietyAndTimersUntilThePlayerMoves()
    {
        // Single throws unless exactly one station has a popup not named Nirvana.
        HealthStation station = Object.FindObjectsOfType<HealthStation>().Single(s => s.popup.name != "Nirvana");
        Collider2D body = player.GetComponent<Collider2D>();
        // The rest animation checked below is the female one.
        player.SetGender(false);
        // The idle animation is past its first frame when the rest starts.
        Seconds(0.15f);
        manager.anxiety = 50;
        manager.AddUI(ObjectPool.inst.types[0]);
        EffectBadge badge = manager.currentBadges[0].GetComponent<EffectBadge>();
        float timer = badge.timer;
        player.transform.position = station.transform.position;

        // The trigger message is sent directly rather than from physics, so the rest starts at
        // once while the player stands still.
        station.gameObject.SendMessage("OnTriggerStay2D", body);
        Assert.False(player.GetComponent<SpriteRenderer>().enabled || manager.increaseAnxiety);
        Engine.Frame();
        // After one frame, anxiety falls by the station's rate times the frame time. For example,
        // a rate of 10 with 0.02 s frames gives 49.8. The badge timer falls by the station's
        // duration rate plus 1 per second.
        Assert.Equal(50 - station.type.anxietyReductionPerSecond * Engine.FrameTime, manager.anxiety, 4);
        Assert.Equal(timer - (station.type.durationReductionPerSecond + 1) * Engine.FrameTime, badge.timer, 4);
        // Only the rest's animation runs: each frame shows for animationSpeed at least.
        SpriteRenderer shown = station.GetComponent<SpriteRenderer>();
        int changedAt = 0;
        // Over 15 frames, every sprite change after the first must come at least animationSpeed
        // seconds after the previous change; the first change is not checked.
        for (int i = 1; i <= 15; i++)
        {
            Sprite before = shown.sprite;
            Engine.Frame();
            if (shown.sprite != before)
            {
                Assert.True(changedAt == 0 || (i - changedAt) * Engine.FrameTime >= station.type.interactionAnimationFemale.animationSpeed);
                changedAt = i;
            }
        }
        Assert.Contains(shown.sprite, station.type.interactionAnimationFemale.sprite);

        // Any velocity ends the rest at the next trigger message, which shows the player again and
        // turns anxiety growth back on.
        player.GetComponent<Rigidbody2D>().velocity = Vector2.right;
        station.gameObject.SendMessage("OnTriggerStay2D", body);
        Assert.True(player.GetComponent<SpriteRenderer>().enabled && manager.increaseAnxiety);

        // A rest that starts while still and is followed by a 0.6-unit move also ends within one
        // frame.
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        station.gameObject.SendMessage("OnTriggerStay2D", body);
        player.transform.position += new Vector3(0.6f, 0, 0);
        Engine.Frame();
        Assert.True(player.GetComponent<SpriteRenderer>().enabled && manager.increaseAnxiety);
    }

    [Fact]
    public void CameraFitsTheRightBoundaryAndFollowsPastTheDeadZone()
    {
        Camera view = Camera.main;
        CameraController follow = view.GetComponent<CameraController>();
        // The boundary sits at or past the right screen edge, and 0.05 more orthographic size
        // brings it inside, so the size fits the boundary to within 0.05.
        Assert.True(view.WorldToScreenPoint(follow.rightBoundary.position).x >= Screen.width);
        view.orthographicSize += 0.05f;
        Assert.True(view.WorldToScreenPoint(follow.rightBoundary.position).x < Screen.width);

        float y = view.transform.position.y;
        // A move inside 90% of allowedRange leaves the camera height unchanged.
        player.transform.position += new Vector3(0, follow.allowedRange * 0.9f, 0);
        Engine.Frame();
        Assert.Equal(y, view.transform.position.y);

        // Past the dead zone the camera follows, and a larger gap gives a larger step: after the
        // further 4-unit move, the step exceeds the one after 2.
        player.transform.position += new Vector3(0, 2, 0);
        Engine.Frame();
        float near = view.transform.position.y - y;
        player.transform.position += new Vector3(0, 4, 0);
        Engine.Frame();
        Assert.True(near > 0 && view.transform.position.y - y - near > near);

        player.transform.position += new Vector3(0, -20, 0);
        y = view.transform.position.y;
        Engine.Frame();
        Assert.True(view.transform.position.y < y);
    }

    [Fact]
    public void MovingPlatformGoesBackAndForth()
    {
        MovingPlatform track = Find<MovingPlatform>();
        // Each end must be reached to within 0.2 units in at most 300 frames, in the order two,
        // one, two, so the platform turns at both ends.
        foreach (Vector2 end in new[] { track.positionTwo, track.positionOne, track.positionTwo })
        {
            Assert.True(RunsUntil(() => Vector2.Distance(track.transform.position, end) <= 0.2f, 300));
        }
    }

    [Fact]
    public void TargetPointIsThePlatformAmountAboveTheFirstHigherOneOrTheTopOne()
    {
        PlatformDirectory directory = Find<PlatformDirectory>();
        // From height 0, amount 1 gives platforms[2] and amount 2 gives platforms[3]; from 15,
        // amount 1 gives platforms[5]; from 40, the result is (0, 40, 0).
        Assert.Equal(directory.platforms[2].position, directory.TargetPoint(new Vector3(0, 0, 0), 1));
        Assert.Equal(directory.platforms[3].position, directory.TargetPoint(new Vector3(0, 0, 0), 2));
        Assert.Equal(directory.platforms[5].position, directory.TargetPoint(new Vector3(0, 15, 0), 1));
        Assert.Equal(new Vector3(0, 40, 0), directory.TargetPoint(new Vector3(0, 40, 0), 1));
    }

    [Fact]
    public void HorizontalInputMovesAtMaxSpeedAndJumpJumpsFromRest()
    {
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Engine.SetAxis("Horizontal", 1);
        Engine.Frame();
        float forward = body.velocity.x;
        player.character.m_MaxSpeed = -5;
        Engine.Frame();
        Engine.SetAxis("Horizontal", 0);
        // With the axis at 1, the velocity is 10 at first and -5 once m_MaxSpeed is set to -5.
        Assert.Equal((10f, -5f), (forward, body.velocity.x));

        // A jump from rest sets the upward velocity to m_JumpSpeed, while a press when falling at
        // -1 leaves the velocity unchanged.
        Press("Jump");
        Assert.Equal(player.character.m_JumpSpeed, body.velocity.y);
        body.velocity = Vector2.down;
        Press("Jump");
        Assert.Equal(-1, body.velocity.y);
    }

    [Fact]
    public void ControlButtonsGrowTowardsTheJoystick()
    {
        MobileControlButton right = Object.FindObjectsOfType<MobileControlButton>().Single(b => b.isRight);
        MobileControlButton left = Object.FindObjectsOfType<MobileControlButton>().Single(b => !b.isRight);
        Vector3 centre = right.joystick.position;
        // The joystick is pushed 1.5, -1.5 and 0.6 buffers from its centre. At x = 1 the right
        // button scales to 1.1 and the left to 0.9; at x = -1 the right goes to 0.9 and the left
        // to 1.1; at x = 0.4, inside the buffer, both stay at 1.
        foreach (float x in new[] { 1f, -1f, 0.4f })
        {
            right.joystick.position = centre + new Vector3(x * right.movementBuffer * 1.5f, 0, 0);
            Engine.Frame();
            float grow = x > 0.5f ? 1.1f : x < 0 ? 0.9f : 1;
            Assert.Equal(grow, right.transform.localScale.x);
            Assert.Equal(grow == 1 ? 1 : 2 - grow, left.transform.localScale.x, 4);
        }
    }

    [Fact]
    public void SharingPausesTheGameWhileHiddenAndTheAnswerReachesShareCallback()
    {
        FacebookShareButton share = Find<FacebookShareButton>();
        Assert.True(FB.IsInitialized);

        // ShareLink pauses the game; after Resume, ShareScore pauses it again. Each share's answer
        // logs one "Sharelink Error: " line, two in all.
        string log = Log(() =>
        {
            share.ShareLink();
            Assert.True(manager.isPaused);
            manager.Resume();
            share.ShareScore();
        });
        Assert.True(manager.isPaused);
        Assert.Equal(2, log.Split("Sharelink Error: ").Length - 1);
    }

    [Fact]
    public void CallPayAsksForTheTypedProductAndTheUnpaidAnswerReachesHandleResult()
    {
        string log = Log(() =>
        {
            // The typed text fills the product field, and pressing Call Pay must log the purchase
            // of one of that product answered as unpaid.
            Engine.Type("sword");
            Press("Call Pay");
        });
        Assert.Contains("Pay sword action purchaseitem quantity 1: unpaid", log);
    }
}
