/*
 * Tests Effect.Play against Resources/Data/effect.txt: each call shows an Effect object in a free
 * slot with the given place, scale and rotation and the row's animator, plays a sound where the
 * row names one, and hides the effect once its time is up.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class EffectTests : GameTest
{
    [Fact]
    public void PlayShowsRowsAnimationWithItsSoundUntilItsTime()
    {
        Effect.Play("hit", 1, 2, -2, 45);
        Effect.Play("smoke", 3, 4);
        Effect.Play("hit", 5, 6);
        Assert.Equal("Effect0 (1, 2) scale (-2, 2) rotation (0, 0, 45) animator Hit", Shown("Effect0"));
        Assert.Equal("Effect1 (3, 4) animator Smoke", Shown("Effect1"));
        // Slots 0 and 2 sound on channels 0 and 2.
        Assert.Equal("Sound (0, 0) playing bomb playing bomb", Shown("Sound"));
        // Half a second outlasts the hit row but not the smoke row, so slot 0 frees and the next
        // Play takes it while Effect1 stays.
        Engine.Run(0.5f);
        Assert.Null(Shown("Effect0"));
        Assert.NotNull(Shown("Effect1"));
        Effect.Play("smoke", 7, 8);
        Assert.Equal("Effect0 (7, 8) animator Smoke", Shown("Effect0"));
        Engine.Run(0.5f);
        Assert.Null(Shown("Effect1"));
    }

    [Fact]
    public void DashRowIsSilentAndUnknownNameShowsNothing()
    {
        Effect.Play("smoke");
        Assert.DoesNotContain("playing", Engine.Show());
        Effect.Play("nothing");
        Assert.Null(Shown("Effect1"));
    }

    [Fact]
    public void LaterRowOfOneKeyWinsWhateverTheLineEnds()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources/Data/effect.txt");
        string table = File.ReadAllText(file);
        try
        {
            // Windows line ends and a blank line.
            File.WriteAllText(file, table.Replace("\n", "\r\n") + "\r\nhit,Smoke,1,-\r\n");
            Effect.Play("hit");
            Assert.Equal("Effect0 (0, 0) animator Smoke", Shown("Effect0"));
            Assert.DoesNotContain("playing", Engine.Show());
        }
        finally
        {
            // Restores the table even if an assertion fails, because every later test reads the
            // same file on disk.
            File.WriteAllText(file, table);
        }
    }
}
