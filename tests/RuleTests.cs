/*
 * Check the boundaries behind play, such as score messages, spill angles, wrapping of styles and
 * levels, the boost band and bounds, tipping, and the turnstile timer. These tests use the
 * PlayTests helpers through a static import and set component fields directly between commands to
 * reach exact cases. A single command goes straight to Game.Run, which does the same as Run with
 * one argument.
 */
using UnityEngine;
using Xunit;
using static PlayTests;

/// <summary>The rules that play rests on, related cases grouped.</summary>
public class RuleTests
{
    [Fact]
    public void FinalTriggerMessagesAndScoresFollowTheCoffeeAndTime()
    {
        InLevel();
        CurrentLevelManager levels = Toolbox.Instance.GetComponent<CurrentLevelManager>();
        CoffeeGUI hud = Get<CoffeeGUI>("HUD");
        string[] expected = { "Early!", "Late.", "Missed", "fell asleep right away" };
        // With the timer fixed, a coffee level of 0.96 gives "Early!", 0.62 "Late.", 0.15 "Missed"
        // and 0.05 the falling-asleep message.
        float[] coffee = { 0.96f, 0.62f, 0.15f, 0.05f };
        // In each round the start trigger comes first, then the timer and coffee are forced, so
        // the final trigger always scores 83.456 s with a known coffee level.
        for (int i = 0; i < coffee.Length; i++)
        {
            Run("touch StartTrigger Player(Clone)");
            levels.m_LevelTimer = 83.456f;
            hud.UpdateCoffee(coffee[i]);
            Game.Run("touch FinalTrigger Player(Clone)");
            Assert.Contains(expected[i], Text("FlavorMessage"));
        }
        // The last round leaves 5 percent: 5000 × 0.05 = 250 coffee points, 83.456 s is shown as
        // 1:23.45 (cut short, not rounded), and -23456 + 250 = -23206.
        Assert.Equal("5%", Text("CoffeeUnits"));
        Assert.Equal("250", Text("CoffeePoints"));
        Assert.Equal("1:23.45", Text("TimeUnits"));
        Assert.Equal("-23456", Text("TimePoints"));
        Assert.Equal("-23206", Text("TotalPoints"));
    }

    [Fact]
    public void CupSpillsPastSpillAngleOnBothSidesOfEachAxisUntilEmpty()
    {
        InLevel();
        ParticleSystem spill = Get<ParticleSystem>("Spill");
        foreach (string axis in new[] { "{0} 0 0", "0 0 {0}" })
        {
            // On each axis, 30 and 330 degrees (30 either side of upright) don't spill, while 45
            // and 300 degrees do.
            foreach (int angle in new[] { 30, 45, 300, 330 })
            {
                Game.Run("tilt Cup " + string.Format(axis, angle));
                Assert.Equal(angle == 45 || angle == 300, spill.emission.enabled);
            }
        }
        // Held at 45 degrees for 6 s, the cup empties and the spill then stops by itself.
        Run("tilt Cup 45 0 0", "wait 6");
        Assert.True(Get<CoffeeMonitor>("Cup").GetCoffeeLevel() <= 0);
        Assert.False(spill.emission.enabled);
    }

    [Fact]
    public void StylesAndLevelsWrapAndTheMusicStopsAtIndexThirteen()
    {
        Game.Boot();
        AccessoryManager manager = Toolbox.Instance.GetComponent<AccessoryManager>();
        // One NextFace click gives face[1], and three clicks wrap back to face[0], with
        // Face1(Clone) shown in the preview.
        Run("click Customise", "click NextFace");
        Assert.Same(manager.face[1], manager.currentFace);
        Run("click NextFace", "click NextFace");
        Assert.Same(manager.face[0], manager.currentFace);
        Assert.NotNull(Host.Find("Face1(Clone)"));

        CurrentLevelManager levels = Toolbox.Instance.GetComponent<CurrentLevelManager>();
        AudioSource music = Toolbox.Instance.GetComponent<AudioSource>();
        // Two PreviousLevel clicks from the first level reach the thirteenth; finishing it moves
        // the index to 13 and stops the music, Level14 plays silently, and finishing that wraps to
        // 0 and the music starts again.
        Run("click Levels", "click PreviousLevel", "click PreviousLevel", "click Play", "wait 2");
        Assert.True(music.isPlaying);
        Run("touch StartTrigger Player(Clone)", "touch FinalTrigger Player(Clone)");
        Assert.Equal(13, levels.m_LevelIndex);
        Assert.False(music.isPlaying);
        Run("press Submit", "wait 2");
        Assert.NotNull(Host.Find("Level14(Clone)"));
        Assert.False(music.isPlaying);
        Run("touch StartTrigger Player(Clone)", "touch FinalTrigger Player(Clone)");
        Assert.Equal(0, levels.m_LevelIndex);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void BoostBarKeepsItsStateInTheBandAndDrinkingIsBounded()
    {
        InLevel();
        TankController tank = Get<TankController>("Player(Clone)");
        GameObject bar = Host.Find("BoostBar");
        // 2.012 decays to a boost of 0.0035 in the frame: inside the band, the bar keeps its state.
        float[] speeds = { 2.012f, 2.1f, 2.012f, 2 };
        // The bar first appears at 2.1, stays on when the speed drops back to 2.012, and goes off
        // only at 2.
        bool[] shown = { false, true, true, false };
        for (int i = 0; i < speeds.Length; i++)
        {
            tank.moveSpeed = speeds[i];
            Game.Run("wait 0.02");
            Assert.Equal(shown[i], bar.activeSelf);
        }

        // Even after 100 Mouth hits and a drink, the speeds stop at 4 and 120, twice the bases of
        // 2 and 60, and after 10 s they are back at those bases.
        for (int i = 0; i < 100; i++)
        {
            Game.Run("hit CoffeeMachine Mouth");
        }
        Get<DrinkCoffee>("Mouth").Drink();
        Assert.Equal(4, tank.moveSpeed);
        Assert.Equal(120, tank.turnSpeed);
        Run("wait 10");
        Assert.Equal(2, tank.moveSpeed);
        Assert.Equal(60, tank.turnSpeed);
    }

    [Fact]
    public void TankTipsOverLeansRecoversAndClampsTheButtOnRecovery()
    {
        InLevel();
        GameObject player = Host.Find("Player(Clone)");
        TankController tank = player.GetComponent<TankController>();
        Rigidbody body = player.GetComponent<Rigidbody>();
        Animator animator = player.GetComponent<Animator>();

        // With imbalance 0.5, leaning and turning for a second leaves only Y frozen, so the tank
        // has tipped; turning back for 0.6 s freezes all rotation again and sets x velocity to 0.
        tank.buttImbalanceLevel = 0.5f;
        Run("axis ButtModifier -1", "axis TankTurn 1", "wait 1");
        Assert.Equal(RigidbodyConstraints.FreezeRotationY, body.constraints);
        Run("axis TankTurn -1", "wait 0.6");
        Assert.Equal(RigidbodyConstraints.FreezeRotation, body.constraints);
        Assert.Equal(0, body.velocity.x);

        // With the butt axis released, a 50-degree tilt gives ButtX 1; standing upright clamps it
        // to buttImbalanceLevel, 0.5.
        Run("axis TankTurn 1", "wait 0.6", "axis ButtModifier 0", "axis TankTurn 0", "tilt Player(Clone) 50 0 0");
        Assert.Equal(1, animator.GetFloat("ButtX"), 4);
        Run("tilt Player(Clone) 0 0 0");
        Assert.Equal(0.5f, animator.GetFloat("ButtX"), 4);

        // With imbalance 1.5, a tilt and yaw held for 5.5 s keep the tank tipped and moving, and
        // the HUD offers respawn.
        tank.buttImbalanceLevel = 1.5f;
        Run("tilt Player(Clone) 50 0 0", "axis UpperBodyYaw 1", "wait 5.5");
        Assert.Equal(RigidbodyConstraints.FreezeRotationY, body.constraints);
        Assert.True(body.velocity.magnitude > 0);
        Assert.True(Get<CoffeeGUI>("HUD").m_ShowRespawn);
    }

    [Fact]
    public void SecondCardDoesNotRefillAndTheLabelReddensWithTheTimeLeft()
    {
        InLevel();
        TurnstileSensor sensor = Get<TurnstileSensor>("TurnstileSensor");
        // After 4.9 s the label reads 00:05 in red, with green and blue equal at about 0.5; a
        // second card doesn't refill the time, which stays between 5 and 5.1, that is 10 − 4.9.
        Run("touch TurnstileSensor Card", "wait 4.9");
        Assert.Contains(Host.Drawn, d => d.text == "00:05" && d.color.r == 1 && System.Math.Abs(d.color.g - 0.5f) < 0.02f && d.color.b == d.color.g);
        Run("touch TurnstileSensor Card");
        Assert.InRange(sensor.m_RemainingTime, 5, 5.1f);
    }
}
