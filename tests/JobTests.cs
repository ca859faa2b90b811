/*
 * Checks the game through the example host as a player would use it. Program.Begin builds the
 * menu, Program.Step feeds typed lines and runs frames, and each test asserts on the returned
 * report or on objects found by name. Game reaches a running Game level: Space on the menu, then
 * two more frames before the test's own input. HeightAfter adds the given lines after Game and
 * returns Player1's height. All engine state lives in static fields, so each test starts again
 * through Begin.
 */
using UnityEngine;
using Xunit;

// One test a job, each through the example's levels and typed input.
public class JobTests
{
    static void Game()
    {
        Program.Begin();
        Program.Step("Space");
        Program.Step("2");
    }

    static Vector3 At(string name) => GameObject.Find(name).transform.position;

    static float HeightAfter(params string[] lines)
    {
        Game();
        foreach (var line in lines) Program.Step(line);
        return At("Player1").y;
    }

    [Fact]
    public void MenuBlinksFromTwoSecondsAndLoadsTheTargetLevel()
    {
        Program.Begin();
        // The button stays shown through frame 120 and hides on the next. It then stays hidden for
        // 45 frames in all and shows again.
        Assert.Contains("button shown", Program.Step("120"));
        Assert.Contains("button hidden", Program.Step(""));
        Assert.Contains("button hidden", Program.Step("44"));
        Assert.Contains("button shown", Program.Step(""));
        // Space or a left click (Mouse0) each start the Game level, and the level name is followed
        // by the players' part of the report.
        Assert.Contains(" Game |", Program.Step("Space"));
        Program.Begin();
        Assert.Contains(" Game |", Program.Step("Mouse0"));
    }

    [Fact]
    public void EitherPlayerAtZeroHealthEndsTheGame()
    {
        Game();
        Assert.Contains(" Game |", Program.Step("Player1.HealthHandler.cHealth=0.5"));
        Assert.Contains(" Credits |", Program.Step("Player2.HealthHandler.cHealth=0"));
        Game();
        Assert.Contains(" Credits |", Program.Step("Player1.HealthHandler.cHealth=-1"));
    }

    [Fact]
    public void CreditsGoBackToTheMenu()
    {
        foreach (var input in new[] { "Space", "Mouse0" })
        {
            Game();
            Program.Step("Player1.HealthHandler.cHealth=0");
            Assert.Contains(" MainMenu ", Program.Step(input));
        }
    }

    [Fact]
    public void CameraCoversDeltaTimeTimesLerpSpeedOfTheGap()
    {
        Game();
        var camera = GameObject.Find("Player2Camera").transform;
        var before = camera.position;
        Program.Step("");
        // One frame moves the camera deltaTime × lerpSpeed of its gap to Player2, while z stays at
        // the -10 the level set.
        var expected = before + (At("Player2") - before) * (Time.deltaTime * camera.GetComponent<CameraMain>().lerpSpeed);
        Assert.Equal(expected.x, camera.position.x, 4);
        Assert.Equal(expected.y, camera.position.y, 4);
        Assert.Equal(-10f, camera.position.z);
    }

    [Fact]
    public void BarsScaleToHealthAndStamina()
    {
        Game();
        GameObject.Find("Player2StaminaBar").GetComponent<BarScaleToHealth>().scaleOnX = false;
        Program.Step("Player1.HealthHandler.cHealth=50 Player2.HealthHandler.cStamina=25");
        // Bars are 2 wide when full: health 50 of 100 gives 1, and untouched stamina stays 2.
        // Player2's stamina bar scales on y instead, giving 0.2 × 25/100 = 0.05.
        Assert.Equal(1f, GameObject.Find("Player1HealthBar").transform.localScale.x, 4);
        Assert.Equal(2f, GameObject.Find("Player1StaminaBar").transform.localScale.x, 4);
        Assert.Equal(0.05f, GameObject.Find("Player2StaminaBar").transform.localScale.y, 4);
    }

    [Fact]
    public void HorizontalAxisRunsAndTurnsThePlayer()
    {
        Game();
        // Thirty frames at Horizontal=1 cover 3 units, which is 6 a second. One frame at -1 turns
        // the player and steps back 0.1, and a frame with no input stands idle, still facing left.
        Assert.Contains("Player1 at (3.00, 0.00, 0.00) walk Run facing right", Program.Step("30 Horizontal=1"));
        Assert.Contains("walk Run facing left", Program.Step("Horizontal=-1"));
        Assert.Contains("Player1 at (2.90, 0.00, 0.00) idle Idle facing left", Program.Step(""));
    }

    [Fact]
    public void TwoJumpsBeforeLandingWithTheirSounds()
    {
        // A third press before landing adds no height, and Y held over two frames by "2 Y" counts
        // as one press.
        float twoJumps = HeightAfter("Y", "", "Y", "", "");
        Assert.Equal(twoJumps, HeightAfter("Y", "", "Y", "", "Y"));
        Assert.Equal(HeightAfter("Y", "", "", "Y"), HeightAfter("2 Y", "", "Y")); // a hold is one jump
        Game();
        Assert.DoesNotContain("jump", Program.Step("Y"));
        Assert.Contains("Player1 at (0.00, 0.26, 0.00) jump Jump", Program.Step(""));
        Assert.Contains("jump 0.9", Program.Step("Y"));
        // Sixty frames bring the player back to the ground with a land sound at 0.5, and after
        // landing a jump works again.
        var landed = Program.Step("60");
        Assert.Contains("Player1 at (0.00, 0.00, 0.00) idle Idle", landed);
        Assert.Contains("land 0.5", landed);
        Program.Step("Y");
        Assert.True(At("Player1").y > 0);
        Game();
        SoundManager.inst = null; // a level without a sound manager
        foreach (var line in new[] { "Y", "", "Y" }) Program.Step(line);
    }

    [Fact]
    public void LadderMountsClimbsAndGivesGravityBack()
    {
        Game();
        Program.Step("30 Horizontal=1");
        // Thirty frames of running put the player at x 3, inside the ladder trigger, and mounting
        // leaves the player at x 3.5.
        Program.Step("Vertical=1");
        Assert.Equal(3.5f, At("Player1").x, 4);
        float y = At("Player1").y;
        Program.Step("10 Vertical=1");
        Assert.Equal(y + 1, At("Player1").y, 3);
        Program.Step("60");
        Assert.Equal(y + 1, At("Player1").y, 3);
        Program.Step("Y");
        Program.Step("60");
        Assert.Equal(0f, At("Player1").y, 4);
        // Fifty frames at 6 a second climb past where the trigger still overlaps the player, and
        // gravity then returns the player to the ground at 0.
        Program.Step("Vertical=1");
        Program.Step("50 Vertical=1");
        Program.Step("60");
        Assert.Equal(0f, At("Player1").y, 4);
    }

    [Fact]
    public void PlatformCarriesThePlayerStandingOnIt()
    {
        Game();
        GameObject.Find("Platform").transform.position += new Vector3(1, 0.5f, 0);
        // One frame carries Player2 by the platform's full move of (1, 0.5), from (-6, 1) to (-5,
        // 1.5).
        Program.Step("");
        Assert.Equal(-5f, At("Player2").x, 4);
        Assert.Equal(1.5f, At("Player2").y, 4);
    }

    [Fact]
    public void XFreezesThePlayerAndSwapsTheCameras()
    {
        Game();
        Program.Step("X");
        // While X is on, ten frames of running and jumping leave the player still and only MipMap
        // renders. A second X brings Main and GUI back.
        Assert.Contains("Player1 at (0.00, 0.00, 0.00) idle Idle facing right cameras MipMap camera", Program.Step("10 Horizontal=1 Y"));
        Assert.Contains("Player1 at (0.00, 0.00, 0.00) idle Idle facing right cameras Main,GUI camera", Program.Step("X"));
    }

    [Fact]
    public void WaterSlowsTheRunAndOutWaterRestoresIt()
    {
        Game();
        Program.Step("Player1.InWater");
        Program.Step("60 Horizontal=1");
        // In water, 60 frames cover 2 units, a third of the dry speed. Out of it, 60 more frames
        // cover 6, from 2 to 8.
        Assert.Equal(2f, At("Player1").x, 3);
        Program.Step("Player1.OutWater");
        Program.Step("60 Horizontal=1");
        Assert.Equal(8f, At("Player1").x, 3);
        Game();
        Program.Step("Player2.InWater");
        // Player2 leaves the platform's support past x -4, two units from -6, which at 2 a second
        // takes 60 frames.
        Program.Step("75 Horizontal=1"); // off the platform's edge a quarter second ago
        Assert.True(At("Player2").y > 0.5f);
    }

    [Fact]
    public void ChangeGravityPlaysDieAndLocksMovement()
    {
        Game();
        Assert.Contains("Player1 at (0.00, 0.00, 0.00) die Die", Program.Step("Player1.ChangeGravity=0"));
        Assert.Contains("Player1 at (0.00, 0.00, 0.00) die Die", Program.Step("10 Horizontal=1 Y"));
    }

    [Fact]
    public void MakeJumpJumpsOnTheNextFrameWhileAJumpIsLeft()
    {
        // One frame after the message, Player1 is 8/60 up. Once both jumps are used, the message
        // adds nothing.
        Assert.Equal(8f / 60, HeightAfter("Player1.MakeJump"), 4);
        Assert.Equal(HeightAfter("Y", "", "Y", ""), HeightAfter("Y", "", "Y", "Player1.MakeJump"));
    }

    [Fact]
    public void SoundManagerSurvivesLevelsAndPlaysItsSounds()
    {
        Game();
        var first = SoundManager.inst;
        Assert.Same(GameObject.Find("SoundManager"), first.gameObject);
        // Dying, the Credits and the way back to the menu build a new SoundManager, and the first
        // one's object is destroyed.
        foreach (var line in new[] { "Player1.HealthHandler.cHealth=0", "Space", "" }) Program.Step(line);
        Assert.NotSame(first, SoundManager.inst);
        Assert.False(first.gameObject); // the older one is gone, not playing beside it
        Assert.Contains("song off, sounds: die 2, burn 2", Program.Step("SoundManager.PlayDie"));
        Assert.Contains("song on, sounds: breakWall 0.5, teleport 1", Program.Step("SoundManager.ResumeSong SoundManager.PlayBreakWall SoundManager.PlayTeleport"));
    }
}
