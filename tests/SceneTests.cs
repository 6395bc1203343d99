/*
 * Starts scenes and checks the loading bar handing over to the main scene, and the credit back
 * button fading to the title and ignoring a second click.
 */
using Xunit;
using UnityEngine;

public class SceneTests : GameTest
{
    [Fact]
    public void LoadingFillsTheBarThenMainTakesOver()
    {
        Start("Loading");
        // GameMgr stays absent through the first second; the bar then fills over single steps and
        // disappears.
        Engine.Run(1);
        Assert.Null(Shown("GameMgr"));
        Engine.Step();
        Assert.Equal("LoadingBar (0, 0) slider 0", Shown("LoadingBar"));
        Engine.Step();
        Assert.Equal("LoadingBar (0, 0) slider 1", Shown("LoadingBar"));
        Assert.Contains("playing ok", Shown("Sound"));
        Engine.Step();
        Assert.Null(Shown("LoadingBar"));
        Engine.Step();
        Assert.Equal("CommonText (0, 0) text \"3\"", Shown("CommonText"));
    }

    [Fact]
    public void CreditBackFadesOutToTitleAndFadesIn()
    {
        Start("Credit");
        Assert.True(Engine.Click("BackButton"));
        Assert.Contains("playing kettei-01", Shown("Sound"));
        // Alpha stays 0 at 0.5 seconds, reaches 0.5 at one second and 1 at 1.5 once Credit is
        // gone, then returns to 0 a second later.
        Engine.Run(0.5f);
        Assert.Equal("Fade (0, 0) image (640, 480) RGBA(0, 0, 0, 0)", Shown("Fade"));
        Engine.Run(0.5f);
        Assert.Equal("Fade (0, 0) image (640, 480) RGBA(0, 0, 0, 0.5)", Shown("Fade"));
        Assert.NotNull(Shown("Credit"));
        Engine.Run(0.5f);
        Assert.Null(Shown("Credit"));
        Assert.Equal("Fade (0, 0) image (640, 480) RGBA(0, 0, 0, 1)", Shown("Fade"));
        Engine.Run(1);
        Assert.Equal("Fade (0, 0) image (640, 480) RGBA(0, 0, 0, 0)", Shown("Fade"));
    }

    [Fact]
    public void CreditIgnoresASecondClick()
    {
        Start("Credit");
        Assert.True(Engine.Click("BackButton"));
        Assert.False(Engine.Click("BackButton"));
    }
}
