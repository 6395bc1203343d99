/*
 * Exercises Picture's painting, layer ordering, moving, shaking and clearing, reading the order
 * and state of pictures from the Picture Canvas section of the Engine.Show dump.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PictureTests : GameTest
{
    /// <summary>
    /// Takes the indented lines under the Picture Canvas header, trimmed, so each entry is one
    /// picture in dump order.
    /// </summary>
    static string[] Pictures() => Engine.Show().Split('\n').SkipWhile(l => !l.StartsWith("Picture Canvas")).Skip(1)
        .TakeWhile(l => l.StartsWith("  ")).Select(l => l.Trim()).ToArray();

    [Fact]
    public void PaintChangeMoveAndClear()
    {
        Picture.Paint("a", "panel(White)", 10, 20);
        Picture.Paint("b", "panel(Black)", -10, 0, 50, 60);
        Assert.Equal(new[]
        {
            "a (10, 20) image panel(White) (100, 100) RGBA(1, 1, 1, 1)",
            "b (-10, 0) image panel(Black) (50, 60) RGBA(1, 1, 1, 1)",
        }, Pictures());
        Picture.Change("a", "panel(Gray)");
        Picture.MoveLayerLast("a");
        Assert.Equal("a (10, 20) image panel(Gray) (100, 100) RGBA(1, 1, 1, 1)", Pictures()[1]);
        Picture.MoveLayerFirst("b");
        Picture.MoveLayer("a", 0);
        Assert.StartsWith("a ", Pictures()[0]);
        Picture.MoveImmediately("b", 5, 5);
        // A quarter second in, a sits halfway from (10, 20) to (110, 60), so Move glides where
        // MoveImmediately jumps.
        Picture.Move("a", 110, 60);
        Engine.Run(0.25f);
        Assert.StartsWith("a (60, 40)", Pictures()[0]);
        Picture.Clear("a");
        Assert.Equal(new[] { "b (5, 5) image panel(Black) (50, 60) RGBA(1, 1, 1, 1)" }, Pictures());
        Picture.ClearAll();
        Assert.Empty(Pictures());
    }

    [Fact]
    public void EleventhPaintMoveTargetAndShakeRestore()
    {
        // Only ten pictures are kept; the eleventh paint, p10, does not appear.
        for (int i = 0; i < 11; i++) Picture.Paint("p" + i, "panel(White)");
        Assert.Equal(10, Pictures().Length);
        Assert.DoesNotContain(Pictures(), p => p.StartsWith("p10 "));

        Picture.Move("p0", 33.3f, -7, 0.51f);
        Picture.Shake("p1", 0.5f);
        Engine.Step();
        // One step in, the shaking picture shows (110, 110) where the restored line below shows
        // (100, 100).
        Assert.Contains("(110, 110)", Pictures().Single(p => p.StartsWith("p1 ")));
        Engine.Run(1);
        Assert.StartsWith("p0 (33.3, -7)", Pictures().Single(p => p.StartsWith("p0 ")));
        Assert.StartsWith("p1 (0, 0) image panel(White) (100, 100)", Pictures().Single(p => p.StartsWith("p1 ")));
    }
}
