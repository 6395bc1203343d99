// The host's scenes: the objects that each of the game's scenes holds, built in code as a scene file
// would lay them out, with [SerializeField] fields bound by reflection.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each build runs inside Engine.Step after the old scene's unkept root objects are removed, so
    /// every scene must be registered before the first LoadScene; Title builds nothing.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Title", () => { });
        Engine.RegisterScene("Loading", () =>
        {
            Slider bar = new GameObject("LoadingBar").AddComponent<Slider>();
            // AddComponent has already run Awake on the new component, so the fields Bind sets are
            // first seen in Start, not in Awake.
            Bind(new GameObject("Loading").AddComponent<Loading>(), "_loadingBar", bar);
        });
        Engine.RegisterScene("Main", () =>
        {
            Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.orthographicSize = 4;
            // Orthographic size 4 is half the visible height, so with the camera at y = 3 the view
            // spans y from -1 to 7.
            camera.transform.position = new Vector3(3, 3, -10);
            GameObject canvas = UI("Canvas", null);
            canvas.AddComponent<Canvas>();
            GameMgr game = new GameObject("GameMgr").AddComponent<GameMgr>();
            // Each value must fit its field's type: these two buttons go in as their GameObjects,
            // while Credit's backButton takes the Button component itself.
            Bind(game, "panelPrefab", Resources.Load<GameObject>("Prefabs/Panel"),
                "timeText", UI("TimeText", canvas).AddComponent<Text>(), "scoreText", UI("ScoreText", canvas).AddComponent<Text>(),
                "hiScoreText", UI("HiScoreText", canvas).AddComponent<Text>(), "commonText", UI("CommonText", canvas).AddComponent<Text>(),
                "timeUpText", Label("TimeUpText", canvas, "Time Up!"),
                "restartButton", Button("RestartButton", canvas, game.OnClickRestart).gameObject,
                "quitButton", Button("QuitButton", canvas, game.OnClickQuit).gameObject);
        });
        Engine.RegisterScene("Credit", () =>
        {
            Credit credit = new GameObject("Credit").AddComponent<Credit>();
            Bind(credit, "backButton", Button("BackButton", UI("Canvas", null), credit.OnClickBack));
        });
    }

    static GameObject UI(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>().SetParent(parent?.transform, false);
        return go;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = UI(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Button(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
    {
        Button button = UI(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    // Sets [SerializeField] fields by name, as a scene file does: name, value, name, value, …
    static void Bind(object target, params object[] fields)
    {
        // With these flags GetField on the runtime type does not find private fields declared in a
        // base class, and a name not found gives null, so the SetValue call on it throws.
        for (int i = 0; i < fields.Length; i += 2)
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
    }
}
