// The host's "library" example: each of the author's reusable scripts called once, then the screen.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Library
{
    public static void Run()
    {
        Effect.Play("hit", 1, 2, -2, 45);
        Picture.Paint("panel", "panel(White)", 100, 50);
        Message.Exec("Hello;World");
        Message.Show("Label");
        KeyController.GetInstance().OnClickUpRight();
        Console.WriteLine("key pressed: " + (Vector2)KeyController.GetPressKey());
        Liner liner = new GameObject("Liner").AddComponent<Liner>();
        liner.DrawLine(new Vector2(0, 0), new Vector2(1, 1));
        liner.ExtendLine(new Vector2(2, 0));
        // Placed at x = 3 with a BoxCollider2D, the wall lies on the 10-unit ray cast next from
        // the origin along +x, so that cast has an object in its path.
        GameObject wall = new GameObject("Wall");
        wall.AddComponent<BoxCollider2D>();
        wall.transform.position = new Vector3(3, 0);
        RaycastHit2D hit = Physics2DExtentsion.RaycastAndDraw(Vector2.zero, new Vector2(1, 0), 10);
        Console.WriteLine("ray hit: " + hit.collider.name + " at " + hit.point);
        PilotData pilot = new PilotData("p01", "Pilot", "pilot");
        UnitData unit = new UnitData("u01", "Unit", "fire", "land", 5, 10, 20, 100, 30, 12, 8, 6, 7, 1, 2, 1f, "unit", "", new List<WeaponData>());
        Console.WriteLine("pilot: " + pilot.Name + " " + pilot.ImagePath + ", unit: " + unit.Name + " " + unit.ImagePath + " size " + unit.SprSize);
        // Math.Round(0.25 × 60) makes this 15 frames, so the objects made above get their Start,
        // Update and any coroutine steps before the screen is printed.
        Engine.Run(0.25f);
        Console.Write(Engine.Show());
    }
}
