/*
 * Play the game through text commands, as a player would, and check the objects and the drawing
 * that result. Each test starts from Game.Boot, either directly or through InLevel, and then
 * passes commands such as click, slide, axis, wait, tilt, hit, touch and press to Game.Run in
 * order. Results are read back by object name through Host.Find, from component fields, and from
 * Host.Drawn, which records what the GUI drew. Because the engine state is static, every test
 * boots again rather than relying on an earlier one.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each part of the game, played as example/ plays it.</summary>
public class PlayTests
{
    internal static T Get<T>(string name) { return Host.Find(name).GetComponent<T>(); }

    /// <summary>
    /// Commands run one after another, so a wait advances time only after the commands listed
    /// before it.
    /// </summary>
    internal static void Run(params string[] commands) { Array.ForEach(commands, Game.Run); }

    internal static string Text(string name) { return Get<Text>(name).text; }

    /// <summary>Level01 once the fade has handed control to the player.</summary>
    internal static void InLevel(params string[] menuCommands)
    {
        Game.Boot();
        Run(menuCommands);
        // Two seconds is enough: the fade test shows that control passes to the player somewhere
        // between 1.6 s and 1.8 s after Play.
        Run("click Play", "wait 2");
    }

    [Fact]
    public void MenuTogglesPanelsOpensTheStorePlaysAndQuits()
    {
        Game.Boot();
        Run("click Customise", "click Levels");
        Assert.True(Host.Find("CustomisationPanel").activeSelf && Host.Find("LevelPanel").activeSelf);
        Run("click Customise");
        Assert.False(Host.Find("CustomisationPanel").activeSelf);

        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Console output is captured so the store's "open" line can be checked, and restored
        // before the assert so that a failure doesn't leave it redirected.
        Console.SetOut(output);
        Run("click Store");
        Console.SetOut(console);
        Assert.StartsWith("open http", output.ToString());

        Run("click Play", "wait 0.1");
        Assert.NotNull(Host.Find("Level1(Clone)"));
        Assert.NotNull(Host.Find("Player(Clone)"));

        // Booting again returns to the menu, because Quit is clicked there rather than from inside
        // the level.
        Game.Boot();
        Run("click Quit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void CustomisationChangesOneChannelAndDressesThePreview()
    {
        Game.Boot();
        AccessoryManager manager = Toolbox.Instance.GetComponent<AccessoryManager>();
        Color shirt = manager.shirtColor;
        // Red 0.25 and green 0.4 replace only those two channels, so the shirt becomes (0.25, 0.4,
        // blue unchanged); greenSlider sets the hair's green to 0.5, and two NextHair clicks leave
        // only Hair3 in place, under PreviewHead.
        Run("click Customise", "slide greenShirtSlider 0.4", "slide redShirtSlider 0.25", "slide greenSlider 0.5", "click NextHair", "click NextHair");

        Assert.Equal(new Color(0.25f, 0.4f, shirt.b), manager.shirtColor);
        Assert.Null(Host.Find("Hair1(Clone)"));
        Assert.Null(Host.Find("Hair2(Clone)"));
        GameObject hair = Host.Find("Hair3(Clone)");
        Assert.Same(Host.Find("PreviewHead").transform, hair.transform.parent);
        Assert.Equal(manager.hairColor, hair.GetComponent<Renderer>().material.GetColor("_Color"));
        Assert.Equal(0.5f, manager.hairColor.g);
        Assert.Equal(manager.shirtColor, Get<AccessoryLoader>("Preview").shirtMaterial.GetColor("_Color"));
    }

    [Fact]
    public void LevelChoiceWrapsBothWaysAndPlaysTheChosenLevel()
    {
        Game.Boot();
        GameObject[] levels = Toolbox.Instance.GetComponent<CurrentLevelManager>().m_Levels;
        // PreviousLevel from the first level wraps to index 13, which is shown as "Level 14:";
        // NextLevel wraps back to "Level 1:", and a further click shows levels[1].
        Run("click Levels", "click PreviousLevel");
        Assert.Equal("Level 14:", Text("LevelNumber"));
        Assert.Equal(levels[13].GetComponent<LevelInfo>().levelName, Text("LevelName"));
        Run("click NextLevel");
        Assert.Equal("Level 1:", Text("LevelNumber"));
        Run("click NextLevel");
        Assert.Equal(levels[1].GetComponent<LevelInfo>().levelName, Text("LevelName"));

        // Play loads the chosen Level2 and removes Level1.
        Run("click Play", "wait 0.1");
        Assert.NotNull(Host.Find("Level2(Clone)"));
        Assert.Null(Host.Find("Level1(Clone)"));
        Assert.Equal("Level 2:", Text("LevelNumber"));
    }

    [Fact]
    public void WalkingMovesTheButtShiftsAndLeaningLongShowsRespawn()
    {
        InLevel();
        Transform player = Host.Find("Player(Clone)").transform;
        // Half a second at full TankMove covers about 1 unit of z, which agrees with the base
        // moveSpeed of 2 that the coffee test reads.
        Run("axis TankMove 1", "wait 0.5", "axis TankMove 0");
        Assert.InRange(player.position.z, 0.9f, 1.1f);

        // While ButtModifier is held, the move axes shift the butt rather than the player, so z
        // stays put; the collider's centre x follows ButtX plus Yaw.
        Run("axis ButtModifier -1", "axis TankTurn 1", "axis TankMove 1", "wait 0.5");
        Assert.InRange(player.position.z, 0.9f, 1.1f);
        Animator animator = player.GetComponent<Animator>();
        Assert.InRange(animator.GetFloat("ButtX"), 0.4f, 0.6f);
        Assert.InRange(animator.GetFloat("ButtY"), 0.4f, 0.6f);
        Assert.Equal(animator.GetFloat("ButtX") + animator.GetFloat("Yaw"), player.GetComponent<CapsuleCollider>().center.x, 4);
        Assert.DoesNotContain(Host.Drawn, d => d.texture && d.texture.name == "Respawn");

        // Leaning with yaw and pitch held for 6 s is long enough for the Respawn texture to be
        // drawn.
        Run("axis ButtModifier 0", "axis TankTurn 0", "axis TankMove 0", "axis UpperBodyYaw 1", "axis UpperBodyPitch -1", "wait 6");
        Assert.Contains(Host.Drawn, d => d.texture && d.texture.name == "Respawn");
    }

    [Fact]
    public void TippedCupSpillsAndTheHudBarFollows()
    {
        InLevel();
        CoffeeMonitor cup = Get<CoffeeMonitor>("Cup");
        Run("wait 0.5");
        Assert.Equal(1, cup.GetCoffeeLevel());

        // Tilted 50 degrees for one second, the cup loses about 0.2; the HUD bar holds 1 minus the
        // level, and BarFull is drawn 20 times that tall, so a level of 0.8 gives a height of 4.
        Run("tilt Cup 50 0 0", "wait 1");
        float level = cup.GetCoffeeLevel();
        Assert.InRange(level, 0.75f, 0.85f);
        Assert.True(Get<ParticleSystem>("Spill").emission.enabled);
        Assert.Equal(1 - level, Get<CoffeeGUI>("HUD").m_BarDisplay, 5);
        Assert.Equal(20 * (1 - level), Host.Drawn.Single(d => d.texture && d.texture.name == "BarFull").rect.height, 3);

        // Once the cup is upright again, the spill stops and the level stays exactly where it was.
        Run("tilt Cup 0 0 0", "wait 0.5");
        Assert.Equal(level, cup.GetCoffeeLevel());
        Assert.False(Get<ParticleSystem>("Spill").emission.enabled);
    }

    [Fact]
    public void CoffeeMachineBoostsTheMouthAndStainsTheFloor()
    {
        InLevel();
        TankController tank = Get<TankController>("Player(Clone)");
        // A hit on the Mouth raises moveSpeed above the base of 2 and shows the BoostBar; within a
        // second both are back to normal.
        Run("hit CoffeeMachine Mouth");
        Assert.True(tank.moveSpeed > 2);
        Assert.True(Host.Find("BoostBar").activeSelf);
        Run("wait 1");
        Assert.Equal(2, tank.moveSpeed);
        Assert.False(Host.Find("BoostBar").activeSelf);

        // Single throws unless there is exactly one Stain(Clone), so two floor hits must leave a
        // single stain, parented to Floor.
        Run("hit CoffeeMachine Floor", "hit CoffeeMachine Floor");
        Renderer stain = UnityEngine.Object.FindObjectsOfType<Renderer>().Single(r => r.name == "Stain(Clone)");
        Assert.Same(Host.Find("Floor").transform, stain.transform.parent);
    }

    [Fact]
    public void FinalTriggerScoresTheLevelAndSubmitLoadsTheNext()
    {
        InLevel();
        // The start trigger alone doesn't end the level; only the final trigger brings up
        // EndLevelHUD.
        Run("touch StartTrigger Player(Clone)");
        Assert.False(Host.Find("EndLevelHUD").activeSelf);
        Run("touch FinalTrigger Player(Clone)");

        Assert.True(Host.Find("EndLevelHUD").activeSelf);
        // About 2 s into the level the time points fall between 57900 and 58000, which fits 60000
        // less 1000 per second, and a full cup earns 5000.
        Assert.StartsWith("0:02.", Text("TimeUnits"));
        Assert.InRange(int.Parse(Text("TimePoints")), 57900, 58000);
        Assert.Equal("100%", Text("CoffeeUnits"));
        Assert.Equal("5000", Text("CoffeePoints"));
        Assert.Equal(int.Parse(Text("TimePoints")) + 5000, int.Parse(Text("TotalPoints")));
        Assert.StartsWith("You Made It To Your Meeting Early!", Text("FlavorMessage"));
        // Finishing the first level moves the level index on to 1.
        Assert.Equal(1, Toolbox.Instance.GetComponent<CurrentLevelManager>().m_LevelIndex);

        // After a short wait, Submit loads the next level, Level2.
        Run("wait 0.2", "press Submit", "wait 0.1");
        Assert.NotNull(Host.Find("Level2(Clone)"));
    }

    [Fact]
    public void CancelPausesAndResumesAndRespawnReplacesThePlayerAndLevel()
    {
        InLevel();
        GameObject player = Host.Find("Player(Clone)");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Cancel pauses: the escape menu appears, the tank is disabled and the cursor is freed; a
        // second Cancel undoes all of it.
        Run("press Cancel");
        Assert.True(Host.Find("EscapeMenu").activeSelf);
        Assert.False(player.GetComponent<TankController>().enabled);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Run("press Cancel");
        Assert.False(Host.Find("EscapeMenu").activeSelf);
        Assert.True(player.GetComponent<TankController>().enabled);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        GameObject level = Host.Find("Level1(Clone)");
        // Respawn destroys the moved player and the level, so the old references compare equal to
        // null, and spawns a fresh player at the origin with a new Level1.
        Run("axis TankMove 1", "wait 0.5", "axis TankMove 0", "press Respawn");
        Assert.True(player == null && level == null);
        Assert.Equal(Vector3.zero, Host.Find("Player(Clone)").transform.position);
        Assert.NotNull(Host.Find("Level1(Clone)"));
    }

    [Fact]
    public void CardUnlocksTheTurnstileForItsTimeThenItLocks()
    {
        InLevel();
        Turnstile turnstile = Get<Turnstile>("Turnstile");
        Rigidbody body = turnstile.GetComponent<Rigidbody>();
        Assert.True(turnstile.m_IsLocked);
        Assert.True(body.constraints.HasFlag(RigidbodyConstraints.FreezeRotationY));

        // A card shown to the sensor sets the light to the sensor's colour and plays the Confirm
        // clip; a second later the turnstile is unlocked, Y rotation is free and the label reads
        // 00:08.
        Run("touch TurnstileSensor Card");
        Assert.Equal(Get<TurnstileSensor>("TurnstileSensor").m_SensorColor, Get<Light>("SensorLight").color);
        AudioSource audio = Get<AudioSource>("TurnstileSensor");
        Assert.True(audio.isPlaying && audio.clip.name == "Confirm");
        Run("wait 1");
        Assert.False(turnstile.m_IsLocked);
        Assert.False(body.constraints.HasFlag(RigidbodyConstraints.FreezeRotationY));
        Assert.Contains(Host.Drawn, d => d.text == "00:08");

        // Ten seconds later the time has run out: the turnstile is locked again and the light is
        // back to white.
        Run("wait 10");
        Assert.True(turnstile.m_IsLocked);
        Assert.True(body.constraints.HasFlag(RigidbodyConstraints.FreezeRotationY));
        Assert.Equal(Color.white, Get<Light>("SensorLight").color);
    }

    [Fact]
    public void FadeHoldsThroughTheDelayAndHandsOverControlAtAQuarter()
    {
        Game.Boot();
        // The fade stays fully opaque for the first 0.5 s; at 1.6 s alpha is about 0.4 and control
        // is still withheld, by 1.8 s alpha is at most 0.25 and the tank is enabled, and by 2.8 s
        // the fade is clear.
        Run("click Play", "wait 0.5");
        Image fade = Get<Image>("Fade");
        Assert.Equal(1, fade.color.a);
        Run("wait 1.1");
        Assert.InRange(fade.color.a, 0.35f, 0.45f);
        Assert.False(Get<TankController>("Player(Clone)").enabled);
        Run("wait 0.2");
        Assert.True(fade.color.a <= 0.25f);
        Assert.True(Get<TankController>("Player(Clone)").enabled);
        Run("wait 1");
        Assert.Equal(0, fade.color.a);

        // Respawn restarts the fade from opaque and takes control away again.
        Run("press Respawn", "wait 0.1");
        Assert.Equal(1, fade.color.a);
        Assert.False(Get<TankController>("Player(Clone)").enabled);
    }
}
