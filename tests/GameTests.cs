/*
 * Plays the game through Game.Run and host frames, as the console does, then checks what the
 * commands leave behind: layers, positions, energy, score, HUD text and overlays. Every test
 * shares Game's static fields, the static layer counter and the PlayerPrefs file beside the
 * program. That is why parallel runs are turned off, and why Play resets the counter and the best
 * score before building the game scene directly, skipping the menu. Climb is the usual step: land
 * on the next layer and let more than a second pass.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes with the same operations that its commands run.
public class GameTests
{
    /// <summary>
    /// Read through Game.player on each use, so they follow the player of the latest build.
    /// </summary>
    private static EnergyController Energy => Game.player.GetComponent<EnergyController>();
    private static ScoreController Score => Game.player.GetComponent<ScoreController>();
    private static Rigidbody2D Body => Game.player.GetComponent<Rigidbody2D>();

    // A new run of the game scene with no best score kept; every layer a bonus layer or none.
    private static void Play(int best = 0, bool bonus = false)
    {
        // Static, so it outlives scene builds; resetting it starts numbering at 0 again, as the
        // layer lists asserted below expect.
        LevelController._levelCount = 0;
        // Written to the file, so a best score left by an earlier test or run cannot leak in.
        PlayerPrefs.SetInt("MaxScore", best);
        Game.Begin();
        // Begin builds the menu and registers the builders; loading scene 1 at once skips the
        // menu.
        Host.Load(1);
        var _generator = Game.generator.GetComponent<LayerGenerator>();
        // Making both templates one means either every generated layer is a bonus layer or none
        // is, whatever the generator draws.
        if (bonus)
        {
            _generator.layer = _generator.bonusLayer;
        }
        else
        {
            _generator.bonusLayer = _generator.layer;
        }
        Game.Frames(2);
    }

    /// <summary>
    /// Sixty frames (1.2 s) after landing on the layer above let the landing's effects settle, such
    /// as the camera's scroll and the new layer above.
    /// </summary>
    private static void Climb()
    {
        Game.Run("land");
        Game.Run("wait 60");
    }

    [Fact]
    public void MenuStartLoadsTheGame()
    {
        LevelController._levelCount = 0;
        Game.Begin();
        Game.Run("start");
        Assert.Equal(1, Game.scene);
        Assert.Equal(new[] { 0, 1, 2 }, Game.Levels().Select(l => l.levelNum));
    }

    [Fact]
    public void MenuQuitQuits()
    {
        Game.Begin();
        Game.Run("quit");
        Assert.True(Application.quitRequested);
        Application.quitRequested = false;
    }

    [Fact]
    public void HoldingAnArrowPushesThePlayerAndDrainsEnergy()
    {
        Play();
        Game.Run("right 20");
        Assert.True(Game.player.transform.position.x > 1);
        // Twenty frames of holding reach the cap of 5 given as maxVelocity.
        Assert.Equal(5, Body.velocity.x);
        Assert.Equal(49, Energy.Energy());
        Game.Run("right 600");
        Assert.Equal(0, Energy.Energy());
        Game.Run("left 10");
        // With energy spent, holding left leaves the velocity as it was.
        Assert.Equal(5, Body.velocity.x);
    }

    [Fact]
    public void JumpCostsEnergyOnceUntilTheNextLanding()
    {
        Play();
        Game.Run("jump");
        Assert.True(Body.velocity.y > 0);
        Game.Run("jump");
        // The second jump, made before any landing, costs nothing: 5 is taken from 50 only once.
        Assert.Equal(45, Energy.Energy());
        Climb();
        Game.Run("jump");
        Assert.Equal(40, Energy.Energy());
    }

    [Fact]
    public void JumpCostsSevenAbove10000PointsAndNeedsEnergy()
    {
        Play();
        Score.Score(10001);
        Game.Run("jump");
        Assert.Equal(43, Energy.Energy());
        Play();
        Energy.ConsumeEnergy(50);
        Game.Run("jump");
        // Without energy, the jump gives no upward speed.
        Assert.Equal(0, Body.velocity.y);
    }

    [Fact]
    public void LandingOnANewLayerScoresAndScrollsTheCameraOneLayer()
    {
        Play();
        Game.Run("land");
        var _position = Game.player.transform.position;
        Game.Run("right 10");
        // Right after landing, ten frames of holding right do not move the player.
        Assert.Equal(_position, Game.player.transform.position);
        Game.Run("wait 50");
        Assert.Equal(1, Game.player.GetComponent<PlayerController>().levelNum);
        // The camera rises five units per layer, so it reaches 10 after the next climb.
        Assert.Equal(5, Camera.main.transform.position.y);
        Game.Run("land 1");
        // Landing again on layer 1 adds nothing: 50 is the first landing's score alone.
        Assert.Equal(50, Score.GetScore());
        Climb();
        Assert.Equal(10, Camera.main.transform.position.y);
    }

    [Fact]
    public void NewLayersComeAboveAndOldOnesGo()
    {
        Play();
        // Layers start at -2 and are five units apart.
        Assert.Equal(new[] { -2f, 3f, 8f }, Game.Levels().Select(l => l.transform.position.y));
        Assert.False(Game.groundLayer.GetComponent<LevelController>().Enemy.activeSelf);
        Game.Run("land");
        Assert.False(Game.Level(1).Enemy.activeSelf);
        Game.Run("wait 60");
        Assert.True(Game.Level(1).Enemy.activeSelf);
        Assert.Null(Game.groundLayer.transform.Find("Floor"));
        Assert.Equal(new[] { 0, 1, 2, 3 }, Game.Levels().Select(l => l.levelNum));
        Climb();
        // == goes through the engine's operator, which counts a destroyed object as null;
        // Assert.Null checks the reference itself and would not see the destroy.
        Assert.True(Game.Level(1).platform == null);
        Assert.NotNull(Game.Level(2).platform);
        Climb();
        // Layer 1 is gone after two layers have been climbed above it.
        Assert.Equal(new[] { 0, 2, 3, 4, 5 }, Game.Levels().Select(l => l.levelNum));
        Assert.True(Game.Level(2).platform == null);
    }

    [Fact]
    public void EnemiesPatrolTwoUnitsEitherSide()
    {
        Play();
        Climb();
        var _enemy = Game.Level(1).Enemy;
        var _centre = _enemy.GetComponent<EnemyController>().originalPosition.x;
        var _offsets = Enumerable.Range(0, 300).Select(i =>
        {
            Game.Frames(1);
            return _enemy.transform.localPosition.x - _centre;
        }).ToList();
        // Over 300 frames (six seconds), the enemy reaches two units either side of its start,
        // within a tenth of a unit.
        Assert.InRange(_offsets.Min(), -2.1, -2);
        Assert.InRange(_offsets.Max(), 2, 2.1);
    }

    [Fact]
    public void StompingKillsAndTouchingHurts()
    {
        Play();
        Climb();
        Game.Run("stomp");
        Assert.True(Game.Level(1).Enemy == null);
        // 550 is 50 for the landing and 500 for the kill; energy rises from 50 to 60.
        Assert.Equal(550, Score.GetScore());
        Assert.Equal(60, Energy.Energy());
        Play();
        Climb();
        Game.Run("hit");
        // A hit costs 30, leaving 20; the second hit, with only 20 left, ends the game.
        Assert.Equal(20, Energy.Energy());
        Assert.False(Game.gameOverCanvas.activeSelf);
        Game.Run("hit");
        Assert.True(Game.gameOverCanvas.activeSelf);
    }

    [Fact]
    public void TouchingABatteryTakesIt()
    {
        Play(bonus: true);
        Climb();
        Game.Run("battery");
        Assert.True(Game.Level(1).Enemy == null);
        // 1550 is 50 for the landing and 1500 for the battery; energy goes from 50 to 65.
        Assert.Equal(1550, Score.GetScore());
        Assert.Equal(65, Energy.Energy());
    }

    [Fact]
    public void GameOverShowsTheScoreOrTheRecordAndPlaysAgain()
    {
        // With a best of 1000, the run's 50 is no record, so the text gives the score.
        Play(best: 1000);
        Climb();
        Game.Run("fall");
        // One frame for the game over to show its text.
        Game.Run("wait");
        Assert.Equal("Game Over\nScore: 50", Game.gameOverText.text);
        Game.Run("start");
        Assert.False(Game.gameOverCanvas.activeSelf);
        Assert.Equal(new[] { 0, 1, 2 }, Game.Levels().Select(l => l.levelNum));
        Play();
        Climb();
        Game.Run("fall");
        Game.Run("wait");
        Assert.StartsWith("Newest High Score!", Game.gameOverText.text);
    }

    [Fact]
    public void GameOverComesOnlyWhenStoppedWithoutEnergyOrFallenTooFar()
    {
        Play();
        // 11.9 units down is not yet far enough to end the game, even once energy runs out.
        Game.player.transform.position = new Vector3(0, -11.9f, 0);
        Game.Run("right 5");
        Energy.ConsumeEnergy(50);
        Game.Run("wait");
        Assert.False(Game.gameOverCanvas.activeSelf);
        // Standing on layer 0 with no energy ends it.
        Game.Run("land 0");
        Assert.True(Game.gameOverCanvas.activeSelf);
        Play();
        Game.Run("fall");
        Assert.True(Game.gameOverCanvas.activeSelf);
    }

    [Fact]
    public void HudShowsEnergyScoreAndTheBestKept()
    {
        Play();
        Climb();
        Game.Run("fall");
        // A new run keeps the best of 50 from PlayerPrefs while its own score starts at 0; energy
        // of 50 shows yellow.
        Game.Run("start");
        Assert.Equal("Remaining Energy: 50%", Game.hud.energyText.text);
        Assert.Equal(Color.yellow, Game.hud.energyText.color);
        Assert.Equal("Score: 0\nMaxScore: 50", Game.hud.scoreText.text);
    }

    [Fact]
    public void EnergyColourBandsChangeAbove60AndAbove25()
    {
        Play();
        // Starting from 50: 61 is green, 60 and 26 are yellow, and 25 is red, so green starts
        // above 60 and yellow above 25.
        foreach (var (_change, _color) in new[] { (11, Color.green), (-1, Color.yellow), (-34, Color.yellow), (-1, Color.red) })
        {
            Energy.RechargeEnergy(_change);
            Game.Run("wait");
            Assert.Equal(_color, Game.hud.energyText.color);
        }
    }

    [Fact]
    public void EnergyIsSpentToZeroAndKeptAtMost100()
    {
        // The host never plays a frame for this lone object, so only the controller's own
        // arithmetic is checked.
        var _energy = new GameObject("Energy").AddComponent<EnergyController>();
        _energy.ConsumeEnergy(47);
        // With 3 left, spending 5 succeeds and leaves 0; at 0 it fails.
        Assert.True(_energy.ConsumeEnergy(5));
        Assert.Equal(0, _energy.Energy());
        Assert.False(_energy.ConsumeEnergy(5));
        _energy.RechargeEnergy(150);
        Assert.Equal(100, _energy.Energy());
    }

    [Fact]
    public void EscapePausesAndResumeWakes()
    {
        Play();
        Game.Run("esc");
        Assert.True(Game.pauseCanvas.activeSelf);
        Assert.False(Game.helpMenu.activeSelf);
        // While paused, a jump spends nothing.
        Game.Run("jump");
        Assert.Equal(50, Energy.Energy());
        Assert.False(Game.generator.activeSelf);
        Game.Run("resume");
        Game.Run("jump");
        Assert.Equal(45, Energy.Energy());
        Assert.True(Game.generator.activeSelf);
    }

    [Fact]
    public void ShiftTogglesTheGuide()
    {
        Play();
        Game.Run("shift");
        Assert.False(Game.guideText.activeSelf);
        Game.Run("shift");
        Assert.True(Game.guideText.activeSelf);
    }

    [Fact]
    public void ArrowBlinksAndHidesPastLayer5()
    {
        Play();
        var _renderer = Game.Arrow(1).GetComponent<SpriteRenderer>();
        // The arrow switches every 30 frames (0.6 s).
        Game.Run("wait 30");
        Assert.False(_renderer.enabled);
        Game.Run("wait 30");
        Assert.True(_renderer.enabled);
        for (var i = 0; i < 5; i++)
        {
            Climb();
        }
        // After five climbs, the arrow of layer 5 still shows, and the one of layer 6 is hidden.
        Assert.True(Game.Arrow(5).activeSelf);
        Assert.False(Game.Arrow(6).activeSelf);
    }

    [Fact]
    public void DraggedObjectFollowsTheCursor()
    {
        Game.Begin();
        Game.Run("drag 3 4");
        Assert.Equal(new Vector3(3, 4, 0), Game.dragable.transform.position);
    }

    [Fact]
    public void DecorationDriftsDownAndStartsAgain()
    {
        Game.Begin();
        Game.Run("wait 100");
        // After 100 frames (2 s) it is one unit down, so it moves half a unit a second. The ten
        // units take 1000 frames, so by frame 1010 it has started again near the top.
        Assert.Equal(4, Game.decoration.transform.position.y, 0.01);
        Game.Run("wait 910");
        Assert.InRange(Game.decoration.transform.position.y, 4.8, 5);
    }
}
