/*
 * Each test first calls Load, which clears the shared static scene, then drives frames, taps and
 * button clicks and reads back the turf positions, the car's position and the on-screen text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Program;

public class GameTests
{
    /// <summary>
    /// Twelve turf slots one unit apart, x from -3.5 to 7.5, all at y -0.5, end just before the gap
    /// at 8.5.
    /// </summary>
    static readonly Vector2[] startRow = Enumerable.Range(0, 12).Select(i => new Vector2(-3.5f + i, -0.5f)).ToArray();

    static Vector2[] Turf() => SceneManager.objects.Where(o => o.name == "Turf").Select(o => o.transform.position).ToArray();

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Frame();
        }
    }

    [Fact]
    public void RunStarts()
    {
        Load();
        Assert.Equal(startRow, Turf());
        Assert.Equal(new Vector2(0, 1), car.transform.position);
        Assert.Equal("Score: 0", Words("Score"));
        Assert.Null(GameObject.Find("GameOverMenu"));
    }

    [Fact]
    public void RunsScoresAndErasesOldTurf()
    {
        Load();
        Frames(60);
        Assert.Equal("Score: 1", Words("Score"));
        // Sixty frames make one second, so x 3 pins the car's speed at three units a second.
        Assert.Equal(3, car.transform.position.x, 0.01);
        Assert.Equal(car.transform.position.x, lava.transform.position.x, 0.06);
        Assert.Equal(-1.5f, Turf().Min(p => p.x));
    }

    [Fact]
    public void GroundAheadHasNoFourGaps()
    {
        Load();
        HashSet<float> slots = new();
        for (int i = 0; i < 3000; i++)
        {
            car.transform.position.y = 5;
            Frame();
            slots.UnionWith(Turf().Select(p => p.x));
        }
        // Slot 8.5 is the start's own gap
        Assert.DoesNotContain(8.5f, slots);
        // Slots from 9.5 on are written as # for turf and _ for none, so four _ in a row would
        // mean four missing slots.
        Assert.DoesNotContain("____", string.Concat(Enumerable.Range(0, 150).Select(i => slots.Contains(9.5f + i) ? '#' : '_')));
    }

    [Fact]
    public void JumpsFromTheGroundOnly()
    {
        Load();
        Rigidbody2D rb = car.GetComponent<Rigidbody2D>();
        Frames(30);
        // After 30 frames the car stands on the start row, so this tap lifts it; ten frames later
        // it is still in the air, so the next tap must not.
        Frame(true);
        Assert.True(rb.velocity.y > 4);
        Frames(10);
        Frame(true);
        Assert.True(rb.velocity.y < 4);
    }

    // With no tap the car falls into the gap at 8.5
    [Fact]
    public void LavaEndsTheRunAndPlayAgainSpendsAPoint()
    {
        Load();
        Frames(300);
        Assert.Equal("Final Score: 3", Words("FinalScore"));
        // Each pass checks the points left, then spends one with PlayAgain; only after the last
        // does the menu stay up.
        foreach (char left in "210")
        {
            Assert.Equal("Running Points Left: " + left, Words("RunningPointsLeft"));
            Assert.Null(GameObject.Find("InGameData"));
            Assert.Equal(startRow, Turf());
            Assert.Equal("Score: 0", Words("Score"));
            Click("PlayAgain");
            Assert.Equal(left == '0', GameObject.Find("GameOverMenu") != null);
            Frames(300);
        }
    }

    [Fact]
    public void QuitEnds()
    {
        Load();
        Click("Quit");
        Assert.True(Application.quitting);
    }
}
