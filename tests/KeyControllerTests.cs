/*
 * Tests the on-screen direction pad: its click handlers set the direction that GetPressKey
 * reports, EndClick clears it, and SetActive hides and shows the KeyPanel.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class KeyControllerTests : GameTest
{
    [Fact]
    public void DiagonalSetsBothAxesUntilEndClick()
    {
        KeyController.GetInstance().OnClickUpLeft();
        Assert.Equal(new Vector3(-1, 1), (Vector3)KeyController.GetPressKey());
        KeyController.GetInstance().EndClick();
        Assert.Equal(Vector3.zero, (Vector3)KeyController.GetPressKey());
        // GetInstance leaves exactly one KeyController object on screen.
        Assert.Single(Engine.Show().Split('\n'), l => l.StartsWith("KeyController "));
        Assert.NotNull(Shown("UpLeft"));
        KeyController.SetActive(false);
        Assert.Null(Shown("KeyPanel"));
        KeyController.SetActive(true);
        Assert.NotNull(Shown("KeyPanel"));
    }

    [Fact]
    public void SingleDirectionKeepsOtherAxisAndArgumentPicksAxis()
    {
        KeyController pad = KeyController.GetInstance();
        pad.OnClickUp();
        pad.OnClickRight();
        Assert.Equal(1, KeyController.GetPressKey("X"));
        pad.OnClickBottom();
        // Pressing down sets Y to -1 but leaves X at the 1 that right set.
        Assert.Equal(1, KeyController.GetPressKey("X"));
        Assert.Equal(-1, KeyController.GetPressKey("Y"));
        Assert.Equal(-1, KeyController.GetPressKey(null));
    }
}
