/*
 * Checks the message window and the sliding label by calling Message, advancing time with
 * Engine.Run and reading the text dump from Engine.Show.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MessageTests : GameTest
{
    /// <summary>
    /// Reads the line after the MessageWindow header in the dump, or null when no such window is
    /// shown.
    /// </summary>
    static string Window() => Engine.Show().Contains("MessageWindow") ? Regex.Match(Engine.Show(), "MessageWindow.*\n *(.*)\n").Groups[1].Value : null;

    /// <summary>
    /// Invariant culture keeps the decimal point parsing the same under any locale.
    /// </summary>
    static float LabelY() => float.Parse(Regex.Match(Shown("LabelWindow"), @", (-?[\d.]+)\)").Groups[1].Value, CultureInfo.InvariantCulture);

    [Fact]
    public void ExecShowsWindowThenShowRaisesLabel()
    {
        Message.Exec("Hello;World", 0.5f);
        Assert.Equal("Text (0, 0) text \"Hello\\nWorld\"", Window());
        Message.Show("Label");
        Engine.Run(0.25f);
        Assert.InRange(LabelY(), 100, 120);
        Engine.Run(0.5f);
        Assert.InRange(LabelY(), 220, 228);
        Assert.Null(Window());
    }

    [Fact]
    public void WindowTimeLabelTimedShowAndHide()
    {
        Message.Exec("Default");
        // The default window stays past 4.9 seconds and is gone by 5.1.
        Engine.Run(4.9f);
        Assert.NotNull(Window());
        Engine.Run(0.2f);
        Assert.Null(Window());

        Message.Show("Timed", 1);
        Engine.Run(1.2f);
        Assert.InRange(LabelY(), 220, 228);
        Engine.Run(1);
        Assert.Null(Shown("LabelWindow"));

        Message.Show("Again");
        Engine.Run(1);
        Message.Hide(0);
        Assert.Null(Shown("LabelWindow"));
        Message.Show("Slide");
        Message.Hide();
        Engine.Run(0.6f);
        Assert.Null(Shown("LabelWindow"));
    }
}
