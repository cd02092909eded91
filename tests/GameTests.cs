/*
 * Exercises the game by building it with Program.Build and stepping Engine.Frame with held keys.
 * xUnit makes a new instance for each test, so every test gets a freshly loaded scene. The
 * constructor runs one empty frame and keeps the whirlwind and chaser before redirecting console
 * output, so the sound lines the tests look for come only from the tests' own frames. Ball and
 * Crystals search the scene on every use, so they find objects made after a reload or a crystal
 * replacement. Calm moves the clone crystals away and switches the whirlwind off.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test builds the scene with the start's own builder and steps it frame by frame.
public class GameTests
{
    readonly GameObject whirlwind, chaser;
    readonly StringWriter sounds = new StringWriter();

    public GameTests()
    {
        Engine.Load(Program.Build);
        Engine.Frame();
        whirlwind = GameObject.Find("Whirlwind");
        chaser = GameObject.Find("Follow");
        Console.SetOut(sounds);
    }

    static MoveBall Ball => GameObject.Find("Player").GetComponent<MoveBall>();

    /// <summary>
    /// Only clones match; the crystal made in Build keeps the plain name "Crystal".
    /// </summary>
    static GameObject[] Crystals => Engine.objects.Where(o => o.name == "Crystal(Clone)").ToArray();

    static void Frames(int count, params KeyCode[] keys)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(keys);
        }
    }

    // Takes the randomly placed crystals and the whirlwind out of the ball's way.
    void Calm()
    {
        foreach (var crystal in Crystals)
        {
            // Below even the crystal from Build at -50, out of the ball's reach.
            crystal.transform.position = new Vector3(0, -100, 0);
        }
        whirlwind.SetActive(false);
    }

    [Fact]
    public void GameStartsWithCrystalsWhirlwindAndStartScreen()
    {
        Assert.Equal(20, Crystals.Length);
        Assert.All(Crystals.Append(whirlwind), o => Assert.True(Math.Abs(o.transform.position.x) <= 29.3f && Math.Abs(o.transform.position.z) <= 29.3f));
        Assert.Equal(0.65f, whirlwind.transform.position.y);
        Assert.Equal("Time: 0", Ball.speedText.text);
        Assert.True(Ball.startText.activeInHierarchy && Ball.HControlImage.enabled);
    }

    [Fact]
    public void HoldingHShowsControlsOnlyBeforeTheRun()
    {
        Engine.Frame(KeyCode.H);
        Assert.True(Ball.listImage.enabled);
        Engine.Frame(KeyCode.W);
        Engine.Frame(KeyCode.H);
        // Once W has started the run, H no longer turns the list on.
        Assert.False(Ball.listImage.enabled);
    }

    [Fact]
    public void FirstMoveKeyStartsTheRunAndKeysRollTheBall()
    {
        Calm();
        Frames(51, KeyCode.W);
        Assert.False(Ball.startText.activeInHierarchy || Ball.HControlImage.enabled || !Ball.smallcontrol.enabled);
        Assert.Equal("Time: 1", Ball.speedText.text);
        Assert.True(Ball.transform.position.z > 2 && Ball.transform.position.x == 0);
        Frames(10, KeyCode.A);
        Assert.True(Ball.transform.position.x < 0);
        Assert.Equal(3.14f, Rounder.RoundTo(3.14159f, 2));
    }

    [Fact]
    public void CrystalInTheRunBoostsForTwoSecondsAndIsReplaced()
    {
        Crystals[0].transform.position = Ball.transform.position;
        // A crystal touched before the run starts is left where it was, so its x stays 0.
        Engine.Frame();
        Assert.Equal(0, Crystals[0].transform.position.x);
        Calm();
        Engine.Frame(KeyCode.W);
        var crystal = Crystals[1];
        crystal.transform.position = Ball.transform.position;
        Engine.Frame();
        Calm();
        Assert.Equal(10, Ball.speed);
        Assert.DoesNotContain(crystal, Engine.objects);
        // The taken crystal is gone, yet the count is back at 20, so one replacement clone was
        // made.
        Assert.Equal(20, Crystals.Length);
        Assert.Contains("Crystal plays its sound", sounds.ToString());
        // Speed stays 10 for 96 frames after the pickup and is back to 5 within 10 more.
        Frames(95);
        Assert.Equal(10, Ball.speed);
        Frames(10);
        Assert.Equal(5, Ball.speed);
    }

    [Fact]
    public void WhirlwindMovesInTheRunAndPullsTheBall()
    {
        Calm();
        whirlwind.SetActive(true);
        Vector3 start = whirlwind.transform.position = new Vector3(0, 0.65f, 10);
        Frames(10);
        // The whirlwind stays put before the run starts.
        Assert.Equal(start, whirlwind.transform.position);
        Frames(10, KeyCode.W);
        Assert.InRange((whirlwind.transform.position - start).magnitude, 0.59f, 0.61f);
        whirlwind.transform.position = Ball.transform.position + new Vector3(1, 0, 0);
        Engine.Frame();
        // Placed 1 unit to the ball's +x side, the whirlwind turns the ball's velocity toward +x.
        Assert.True(Ball.GetComponent<Rigidbody>().velocity.x > 0);
        Assert.Contains("Whirlwind plays its sound", sounds.ToString());
    }

    [Fact]
    public void ChaserLooksAtTheBallAndChasesFasterInTheRun()
    {
        Calm();
        Vector3 start = chaser.transform.position;
        Frames(10);
        Assert.Equal(start, chaser.transform.position);
        // From (-15, -15) the ball near the origin lies along (15, 15), which is a yaw of 45
        // degrees.
        Assert.InRange(chaser.transform.eulerAngles.y, 44.9f, 45.1f);
        Frames(50, KeyCode.W);
        Assert.True((chaser.transform.position - Ball.transform.position).magnitude < (start - Ball.transform.position).magnitude);
        Assert.True(chaser.GetComponent<FollowingScript>().followspeed > 3);
    }

    [Fact]
    public void ChaserTouchCostsHealthKnocksBackAndEndsTheBall()
    {
        Calm();
        Engine.Frame(KeyCode.W);
        var ball = Ball;
        var body = ball.GetComponent<Rigidbody>();
        var camera = GameObject.Find("Main Camera").transform;
        // Puts the chaser half a unit on the ball's +x side for one frame, then back at its start
        // for a second frame so it is no longer touching, and returns the change in the ball's x
        // velocity.
        float Touch()
        {
            float before = body.velocity.x;
            chaser.transform.position = ball.transform.position + new Vector3(0.5f, 0, 0);
            Engine.Frame();
            chaser.transform.position = new Vector3(-15, 0.5f, -15);
            Engine.Frame();
            return body.velocity.x - before;
        }
        Assert.Equal(-6, Touch(), 3);
        Assert.Equal("Health80", chaser.GetComponent<TriggerFollower>().healthText.text);
        // With timepassed at 11, a touch costs 50 instead of 20, so health goes from 80 to 30.
        ball.timepassed = 11;
        Touch();
        Assert.Equal(30, ball.health);
        chaser.GetComponent<FollowingScript>().followspeed = 6;
        // At followspeed 6 the knockback grows from -6 to -8, and this touch takes the last 30
        // health.
        Assert.Equal(-8, Touch(), 3);
        Assert.Equal(0, ball.health);
        Assert.False(ball.gameObject.activeInHierarchy);
        Vector3 chaserAt = chaser.transform.position, cameraAt = camera.position;
        // Once the ball is inactive, neither the chaser nor the camera moves.
        Frames(10, KeyCode.W);
        Assert.Equal(chaserAt, chaser.transform.position);
        Assert.Equal(cameraAt, camera.position);
    }

    [Fact]
    public void CameraKeepsItsOffsetToTheBall()
    {
        var camera = GameObject.Find("Main Camera").transform;
        Vector3 offset = camera.position - Ball.transform.position;
        Frames(50, KeyCode.D);
        Assert.True((camera.position - Ball.transform.position - offset).magnitude < 0.001f);
    }

    [Fact]
    public void RBuildsTheSceneAgain()
    {
        Engine.Frame(KeyCode.W);
        var old = Ball;
        old.health = 40;
        Engine.Frame(KeyCode.R);
        // R only asks for a reload; the fresh scene is in place after this next frame.
        Engine.Frame();
        Assert.NotSame(old, Ball);
        Assert.Equal(100, Ball.health);
        Assert.Equal("Time: 0", Ball.speedText.text);
    }

    [Fact]
    public void EscapeQuits()
    {
        Engine.Frame(KeyCode.Escape);
        Assert.True(Engine.quit);
    }
}
