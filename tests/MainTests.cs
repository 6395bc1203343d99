/*
 * Plays the Main scene through simulated mouse input on its 5×5 board and checks the countdown,
 * the starting patterns, flipping along a dragged path, clearing a full row or column for points,
 * the perfect clear, time-up with its buttons and the saved hi score. Lay sets colours directly so
 * each case starts from a known board.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainTests : GameTest
{
    // Screen pixels of board cell (x, y), x from the left and y from the bottom.
    static void Mouse(int x, int y, bool? pressed = null) => Engine.Mouse(200 + 60 * x, 120 + 60 * y, pressed);

    // Presses on the first cell and moves over the others, a frame each, still holding.
    static void Press(params (int x, int y)[] cells)
    {
        Mouse(cells[0].x, cells[0].y, true);
        Engine.Step();
        foreach (var (x, y) in cells.Skip(1))
        {
            Mouse(x, y);
            Engine.Step();
        }
    }

    /// <summary>
    /// Releases where the pointer already is, so letting go adds no move onto another cell.
    /// </summary>
    static void Release() => Engine.Mouse(Input.mousePosition.x, Input.mousePosition.y, false);

    static void Drag(params (int x, int y)[] cells)
    {
        Press(cells);
        Release();
        Engine.Step();
    }

    static IEnumerable<Panel> PlayPanels => Panel.Manager.pool.Where(p => p.Exists && p.State != Panel.pState.Outer);
    /// <summary>
    /// Cell (x, y) is the play panel at world (x + 1, y + 1), within 0.1; Single fails if none or
    /// two match.
    /// </summary>
    static Panel At(int x, int y) => PlayPanels.Single(p => Mathf.Abs(p.X - 1 - x) < 0.1f && Mathf.Abs(p.Y - 1 - y) < 0.1f);

    // The play area as puzzle.txt writes it: rows from y = 0, □ white and ■ black.
    static string[] Board() => Enumerable.Range(0, 5)
        .Select(y => string.Concat(Enumerable.Range(0, 5).Select(x => At(x, y).State == Panel.pState.White ? '□' : '■'))).ToArray();

    /// <summary>
    /// Swaps the colours through a placeholder character; a pattern can come up in either
    /// colouring, so tests accept a board or its flip.
    /// </summary>
    static string Flip(string board) => board.Replace('□', 'x').Replace('■', '□').Replace('x', '■');

    static void Lay(params string[] rows)
    {
        for (int y = 0; y < 5; y++)
            for (int x = 0; x < 5; x++)
                At(x, y).ChangePanel(rows[y][x] == '□' ? Panel.pState.White : Panel.pState.Black);
    }

    // A board on which only row 0 is one colour once (0,0) and (1,0) flip.
    static readonly string[] RowBoard = { "■■□□□", "■□■□■", "□■□■□", "■□■□■", "□■□■□" };

    void StartPlaying()
    {
        Start("Main");
        // Four seconds take the game past its 3, 2, 1, Start! countdown before the test acts.
        Engine.Run(4);
    }

    [Fact]
    public void PatternsLoadWithWindowsLineEndsAndBlankLines()
    {
        string file = Path.Combine(System.AppContext.BaseDirectory, "Resources/Data/puzzle.txt");
        string text = File.ReadAllText(file);
        // Patterns are runs of five non-empty lines; rejoining them with \r\n and a blank line
        // between checks that the loader copes with both.
        string[] patterns = text.Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Chunk(5).Select(p => string.Join("\r\n", p)).ToArray();
        try
        {
            File.WriteAllText(file, string.Join("\r\n\r\n", patterns));
            StartPlaying();
            string board = string.Join("\r\n", Board());
            Assert.Contains(patterns, p => p == board || p == Flip(board));
        }
        finally
        {
            File.WriteAllText(file, text);
        }
    }

    [Fact]
    public void MainStartsWithBoardMusicAndCountdown()
    {
        Start("Main");
        var shown = new List<string>();
        for (int i = 0; i < 300; i++)
        {
            Engine.Step();
            string common = Shown("CommonText");
            if (common != null && !shown.Contains(common)) shown.Add(common);
        }
        Assert.Equal(new[] { "3", "2", "1", "Start!" }.Select(t => "CommonText (0, 0) text \"" + t + "\""), shown);
        string screen = Engine.Show();
        Assert.Contains("HiScoreText (0, 0) text \"0\"", screen);
        Assert.Contains("TimeText (0, 0) text \"02:00\"", screen);
        Assert.Contains("Sound (0, 0) playing tw065", screen);
        // Splitting on a text gives one more piece than it has matches, so this counts 24 sprites
        // named panel(Gray).
        Assert.Equal(24, screen.Split("sprite panel(Gray)").Length - 1);
        Assert.Equal(25, PlayPanels.Count());
        string[] lines = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources/Data/puzzle.txt"));
        // Lines taken five at a time are the file's patterns; the board must match one of them in
        // either colouring.
        Assert.Contains(lines.Chunk(5).Select(p => string.Concat(p)), p => p == string.Concat(Board()) || p == Flip(string.Concat(Board())));
        Engine.Run(1);
        Assert.Equal("TimeText (0, 0) text \"01:59\"", Shown("TimeText"));
    }

    [Fact]
    public void EveryPatternCanComeUp()
    {
        var seen = new HashSet<string>();
        for (int seed = 0; seed < 40; seed++)
        {
            Start("Main");
            // The seed is set after the scene's first frame, and the board read after the next one
            // varies with it.
            Random.InitState(seed);
            Engine.Step();
            string board = string.Concat(Board());
            // With 25 cells, one colouring always has 12 or fewer black, so a pattern and its flip
            // count once; three distinct boards must come up.
            seen.Add(board.Count(c => c == '■') <= 12 ? board : Flip(board));
        }
        Assert.Equal(3, seen.Count);
    }

    [Fact]
    public void DragFlipsPathAndClearsFullRowForTenPointsEach()
    {
        StartPlaying();
        Lay(RowBoard);
        Drag((0, 0), (1, 0));
        Engine.Run(0.25f);
        // Flipping (0,0) and (1,0) turns RowBoard's row 0 from ■■□□□ to all white.
        Assert.Equal("□□□□□", Board()[0]);
        Engine.Run(0.1f);
        Assert.Contains(StarParticle.Manager.pool, s => s.Exists && s.Y > 1.5f);
        Engine.Run(3);
        // Five cleared panels at ten points each give 50, which also becomes the hi score.
        Assert.Equal("ScoreText (0, 0) text \"50\"", Shown("ScoreText"));
        Assert.Equal("HiScoreText (0, 0) text \"50\"", Shown("HiScoreText"));
        Assert.Equal(25, PlayPanels.Count());
        Assert.Equal(64, Panel.Manager.pool.Count);
        Assert.DoesNotContain(StarParticle.Manager.pool, s => s.Exists);

        // The next clear takes the same stars from the pool, launched afresh.
        Lay(RowBoard);
        Drag((0, 0), (1, 0));
        Engine.Run(0.35f);
        Assert.Contains(StarParticle.Manager.pool, s => s.Exists && s.Scale > 0.5f);
        Engine.Run(3);
        Assert.Equal("ScoreText (0, 0) text \"100\"", Shown("ScoreText"));
    }

    [Fact]
    public void TimeUpShowsButtonsAndKeepsHiScoreForNextStart()
    {
        StartPlaying();
        Lay(RowBoard);
        Drag((0, 0), (1, 0));
        Engine.Run(120);
        // 120 s after the countdown, the 2:00 clock has not yet shown time-up; two seconds later
        // the text and both buttons are up.
        Assert.Null(Shown("TimeUpText"));
        Engine.Run(2);
        Assert.NotNull(Shown("TimeUpText"));
        Assert.NotNull(Shown("RestartButton"));
        Assert.NotNull(Shown("QuitButton"));
        Start("Main");
        // Start resets the engine but keeps the save folder, so the hi score of 50 comes back from
        // what was saved.
        Engine.Step();
        Assert.Equal("HiScoreText (0, 0) text \"50\"", Shown("HiScoreText"));
    }

    [Fact]
    public void RestartBeginsAgainButNotWhileAClearAnimates()
    {
        StartPlaying();
        Lay(RowBoard);
        // Still dragging when time is up: the clear starts then.
        Press((0, 0), (1, 0));
        Engine.Run(122);
        Assert.NotNull(Shown("RestartButton"));
        Engine.Click("RestartButton");
        // The clear started at time-up is still running, so the Restart click is ignored and the
        // button stays.
        Assert.NotNull(Shown("RestartButton"));
        Engine.Run(3);
        Assert.Equal("ScoreText (0, 0) text \"50\"", Shown("ScoreText"));
        Engine.Click("RestartButton");
        Engine.Step();
        // With the clear done, Restart hides the buttons and resets score, clock and countdown.
        Assert.Null(Shown("RestartButton"));
        Assert.Null(Shown("TimeUpText"));
        Assert.Equal("ScoreText (0, 0) text \"0\"", Shown("ScoreText"));
        Assert.Equal("TimeText (0, 0) text \"02:00\"", Shown("TimeText"));
        Assert.Equal("CommonText (0, 0) text \"3\"", Shown("CommonText"));
        Assert.Equal(25, PlayPanels.Count());
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        StartPlaying();
        Engine.Run(122);
        Assert.True(Engine.Click("QuitButton"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LineCountsOnlyWhenAllFiveMatch()
    {
        StartPlaying();
        Lay("■■□■□", "■□■□■", "□■□■□", "□□■□■", "□■□■□");
        // Column 0 reads ■■□□□ from y = 0; flipping (0,0) and (0,1) makes it all white while no
        // row becomes one colour, so the 50 comes from the column.
        Drag((0, 0), (0, 1));
        Engine.Run(3);
        Assert.Equal("ScoreText (0, 0) text \"50\"", Shown("ScoreText"));

        Lay("■■□□■", "■□■□■", "□■□■□", "■□■□■", "□■□■□");
        // Row 0 becomes □□□□■, four of five white, so nothing clears and the score stays 50.
        Drag((0, 0), (1, 0));
        Engine.Run(3);
        Assert.Equal("ScoreText (0, 0) text \"50\"", Shown("ScoreText"));
    }

    [Fact]
    public void PerfectClearScoresTenTimes()
    {
        StartPlaying();
        Lay("■■□□□", "□□□□□", "□□□□□", "□□□□□", "□□□□□");
        Drag((0, 0), (1, 0));
        Engine.Run(2);
        Assert.Equal("CommonText (0, 0) text \"Perfect!\"", Shown("CommonText"));
        Engine.Run(2);
        // 2500 is ten times the 250 that 25 panels at ten points each would give.
        Assert.Equal("ScoreText (0, 0) text \"2500\"", Shown("ScoreText"));
        Assert.Null(Shown("CommonText"));
    }

    [Fact]
    public void SteppingBackTakesTheLastPanelOff()
    {
        StartPlaying();
        Lay(RowBoard);
        Press((0, 0), (1, 0), (2, 0), (1, 0));
        // Stepping back onto (1,0) takes (2,0) off the path, so (2,0) returns to white while (1,0)
        // stays dimmed to half grey.
        Assert.Equal(Color.white, At(2, 0).GetComponent<SpriteRenderer>().color);
        Assert.Equal(0.5f, At(1, 0).GetComponent<SpriteRenderer>().color.r);
        Assert.Equal(0, At(1, 0).GetComponent<LineRenderer>().positionCount);
        // The path's line joins cells (0,0) and (1,0), at world x 1 and 2 on y = 1, reaching 0.1
        // past each end.
        Assert.Contains("RGBA(0.5, 0.5, 0.5, 1) line (0.9, 1) (2.1, 1)", Engine.Show());
        Release();
        Engine.Run(3);
        Assert.Equal("ScoreText (0, 0) text \"50\"", Shown("ScoreText"));
    }

    [Fact]
    public void DiagonalStepAndSinglePanelChangeNothing()
    {
        StartPlaying();
        Lay(RowBoard);
        Drag((0, 0), (1, 1));
        // A diagonal step is not added to the path, and a one-panel path leaves the panels
        // unmarked and unflipped.
        Assert.Equal(Color.white, At(0, 0).GetComponent<SpriteRenderer>().color);
        Assert.Equal(0, At(0, 0).GetComponent<LineRenderer>().positionCount);
        Assert.Equal(Color.white, At(1, 1).GetComponent<SpriteRenderer>().color);
        Engine.Run(3);
        Assert.Equal(RowBoard, Board());
        Assert.Equal("ScoreText (0, 0) text \"0\"", Shown("ScoreText"));
    }
}
