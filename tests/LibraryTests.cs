/*
 * Tests helpers on a fresh engine: Liner building and clearing a line, RaycastAndDraw returning
 * the hit and logging a ray, and UnitData and PilotData finding their sprites under Bitmap.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LibraryTests : GameTest
{
    [Fact]
    public void LinerDrawsExtendsAndClears()
    {
        Liner liner = new GameObject("Liner").AddComponent<Liner>();
        liner.DrawLine(new Vector2(0, 0), new Vector2(1, 1));
        liner.ExtendLine(new Vector2(2, 0));
        Assert.Equal("Liner (0, 0) line (0, 0) (1, 1) (2, 0)", Shown("Liner"));
        liner.ClearLine();
        Assert.Equal("Liner (0, 0)", Shown("Liner"));
    }

    [Fact]
    public void RaycastAndDrawHitsBlueAndMissesGreen()
    {
        GameObject wall = new GameObject("Wall");
        wall.AddComponent<BoxCollider2D>();
        wall.transform.position = new Vector3(3, 0);
        RaycastHit2D hit = Physics2DExtentsion.RaycastAndDraw(Vector2.zero, new Vector2(2, 0), 10);
        Assert.Equal("Wall", hit.collider.name);
        // The wall is a unit box at x = 3, so its near face is at 3 - 0.5 = 2.5, where the ray
        // from the origin along +x first touches it.
        Assert.Equal(2.5f, hit.point.x, 3);
        RaycastHit2D miss = Physics2DExtentsion.RaycastAndDraw(Vector2.zero, new Vector2(0, 1), 10);
        Assert.False(miss.collider);
        // Drawn at time 0, both rays last until 3 s; the hit ray stops at the hit point in blue,
        // and the miss runs the full distance of 10 in green.
        Assert.Contains("ray (0, 0, 0) -> (2.5, 0, 0) RGBA(0, 0, 1, 1) until 3s", Engine.Show());
        Assert.Contains("ray (0, 0, 0) -> (0, 10, 0) RGBA(0, 1, 0, 1) until 3s", Engine.Show());
    }

    [Fact]
    public void UnitAndPilotDataFindTheirSprites()
    {
        var weapons = new List<WeaponData>();
        UnitData knight = new UnitData("u1", "Knight", "", "", 5, 0, 0, 10, 0, 3, 2, 1, 1, 1, 1, 1, "knight", "", weapons);
        Assert.Equal("Bitmap/unit/knight", knight.ImagePath);
        // At 100 pixels per unit, 0.64 by 0.32 means a knight image 64 by 32 pixels.
        Assert.Equal(0.64f, knight.SprWidth, 3);
        Assert.Equal(0.32f, knight.SprHeight, 3);
        UnitData soldier = new UnitData("u2", "Soldier", "", "", 5, 0, 0, 10, 0, 3, 2, 1, 1, 1, 1, 1, "soldiers", "soldier_1", weapons);
        Assert.Equal("soldier_1", soldier.Spr.name);
        Assert.Equal(0.48f, soldier.SprHeight, 3);
        PilotData pilot = new PilotData("p1", "Alice", "alice");
        Assert.Equal("Bitmap/pilot/alice", pilot.ImagePath);
        Assert.Equal("alice", pilot.Spr.name);
    }
}
