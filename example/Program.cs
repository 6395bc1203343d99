// The host: does the engine's part. It loads the scene named by its first argument and reads commands
// from standard input, one a line, until input ends or the game quits:
//   down X Y | move X Y | up      the mouse, in screen pixels; each runs a frame
//   click NAME                    clicks the Button of the active object of that name
//   wait SECONDS                  runs frames
//   show                          prints the screen's stand-in
// "library" in place of a scene name runs one short example of the reusable scripts instead.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
string scene = args.Length > 0 ? args[0] : "Title";
if (scene == "library")
{
    Library.Run();
    return;
}
SceneManager.LoadScene(scene);
Engine.Step();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float Arg(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
    switch (a.Length == 0 ? "" : a[0])
    {
        case "down": Engine.Mouse(Arg(1), Arg(2), true); Engine.Step(); break;
        case "move": Engine.Mouse(Arg(1), Arg(2)); Engine.Step(); break;
        case "up": Engine.Mouse(Input.mousePosition.x, Input.mousePosition.y, false); Engine.Step(); break;
        case "click": if (!Engine.Click(a[1])) Console.WriteLine("no button to click: " + a[1]); break;
        case "wait": Engine.Run(Arg(1)); break;
        case "show": Console.Write(Engine.Show()); break;
        case "": break;
        default: Console.WriteLine("unknown command: " + a[0]); break;
    }
}
