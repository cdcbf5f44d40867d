/*
 * Runs the scene without an engine. Start registers the scene Main and loads it, and Build creates
 * its objects and sets their fields. Command turns one text line into frames played through
 * SceneManager.Step: wait plays sixty frames a second, touch plays one frame with one or two
 * fingers, back plays one frame with the back key up, and click plays a tap. For a click, the
 * frame where the finger lifts first runs a public script method found by reflection. Frame keeps
 * each frame's touches in lastTouches so the next frame can give each finger its phase and delta.
 * Show prints the object tree and the camera's audio state.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

// The engine's part, and no more: the scene as the engine would load it, its frames, and the
// touches, back key and button clicks handed to the scripts.
public static class Player
{
    /// <summary>
    /// Compared with the next frame's touches finger by finger, by index; emptied by Start and
    /// around a click so that the tap's finger begins afresh.
    /// </summary>
    static Touch[] lastTouches = new Touch[0];

    public static void Start()
    {
        SceneManager.Register("Main", Build);
        SceneManager.Load("Main");
        // Reset after loading, because a back command in an earlier run may have set it, and that
        // would stop wait and the input loop at once.
        Application.quitting = false;
        lastTouches = new Touch[0];
    }

    // The scene Main, with the inspector values; UIManager comes first, so it starts and updates first.
    static void Build()
    {
        var ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.zoomOutLimitAux = -200;
        ui.zoomInLimitAux = -20;
        ui.zoomSensitivity = 5;
        ui.meshConstantRotationSpeed = 0.5f;
        ui.cameraOrbitateInitSpeed = 10;
        ui.cameraVerticalMovementSensitivity = 5;
        // The clips are blank placeholders named like the fields they fill.
        foreach (var field in typeof(UIManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            // Clip later looks up a click's argument among these by name, so that argument must be
            // one of UIManager's AudioClip field names.
            field.SetValue(ui, new AudioClip { name = field.Name });
        }

        // The camera hangs under Pivot, 100 units back along -z; with Pivot at the origin, its
        // world position is also (0, 0, -100).
        var camera = Child("Main Camera", new GameObject("Pivot"));
        // Camera.main looks for this tag; without it Camera.main would give null.
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0, 0, -100);
        camera.AddComponent<Camera>();
        // Show and the tests read the audio state from this component.
        camera.AddComponent<AudioSource>();
        var movement = camera.AddComponent<CameraMovement>();
        movement.sensitivity = 0.1f;
        movement.autoRotateSensitivity = 10;

        // Tagged so that FindGameObjectWithTag("GeometryManager") finds it while it is active.
        new GameObject("GeometryManager") { tag = "GeometryManager" }.AddComponent<MeshTransformEditor>();
        new GameObject("Splash").AddComponent<SplashScreen>().counter = 3;
        var back = new GameObject("BackButton").AddComponent<AndroidBackButtonBack>();
        back.aux = new GameObject("ExitPanel");
        // The exit panel starts hidden; it is a root object of its own, not a child of the back
        // button.
        back.aux.SetActive(false);

        var canvas = new GameObject("Canvas");
        foreach (var name in new[] { "Menu", "EnglishButton", "SpanishButton", "CatalanButton", "RussianButton" })
        {
            Child(name, canvas);
        }
        Child("SidePanel", canvas).AddComponent<MoveUiElements>().finalPosition = new Vector3(-300, 0, 0);

        var prefabs = new GameObject("Prefabs");
        // Inactive, so FindGameObjectWithTag skips the prefabs and Show lists Prefabs without its
        // children; copies made by Instantiate are active, because each child's own activeSelf is
        // true.
        prefabs.SetActive(false);
        foreach (var name in new[] { "CasaBatllo", "SagradaFamilia", "Pedrera", "ParkGuell", "Agbar" })
        {
            Child(name, prefabs);
        }
    }

    /// <summary>
    /// A new GameObject starts among the roots; setting its parent moves it into the parent's
    /// children, in the order they were added.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    // Plays one command line; false, with nothing done, when it is not understood.
    public static bool Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Each word after the first is read as a number, or NaN where it does not parse as an
        // invariant-culture float; click reads its arguments from words instead.
        var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
        var command = words.FirstOrDefault();
        if (command == "wait" && numbers.Length == 1 && numbers[0] >= 0)
        {
            // Sixty frames a second, rounded: wait 1 plays 60 frames, wait 0.01 plays 1 (0.6
            // rounds to 1), wait 0 plays none; a NaN fails the check above. The loop stops early
            // once a frame sets quitting.
            for (var frame = 0; frame < Math.Round(numbers[0] * 60) && !Application.quitting; frame++)
            {
                Frame();
            }
        }
        else if (command == "touch" && (numbers.Length == 2 || numbers.Length == 4) && !numbers.Any(float.IsNaN))
        {
            // touch x y gives one finger and touch x1 y1 x2 y2 gives two, so finger 0 is always
            // the first pair.
            Frame(Enumerable.Range(0, numbers.Length / 2).Select(i => new Vector2(numbers[2 * i], numbers[2 * i + 1])).ToArray());
        }
        else if (command == "back" && words.Length == 1)
        {
            // GetKeyUp(KeyCode.Escape) is true in this frame only; every later Frame passes false.
            Frame(escapeUp: true);
        }
        else if (command == "click" && (words.Length == 2 || words.Length == 3) && Handler(words[1], words.ElementAtOrDefault(2)) is Action handler)
        {
            // A tap: a new finger goes down one frame and lifts the next, when the button's handler runs.
            lastTouches = new Touch[0];
            // The press: lastTouches is emptied first so that the finger at (0, 0) has the Began
            // phase even if a finger stayed down.
            Frame(new[] { Vector2.zero });
            // Touch is a struct, so writing to lift[0] changes the array that Frame just stored;
            // lastTouches is then emptied so that the next frame's fingers begin anew.
            var lift = lastTouches;
            lift[0].phase = TouchPhase.Ended;
            lift[0].deltaPosition = Vector2.zero;
            lastTouches = new Touch[0];
            // The lift frame: Step runs the handler before any Start or Update, so the scripts see
            // the button's effect in the same frame as the Ended touch.
            SceneManager.Step(lift, false, handler);
        }
        else
        {
            // An unknown command, a wrong word count, a number that does not parse, or a method or
            // argument that cannot be resolved all end here, before any frame is played.
            return false;
        }
        return true;
    }

    // A finger down in the frame before is Moved, with its delta, or Stationary; a new one Began.
    static void Frame(Vector2[] fingers = null, bool escapeUp = false)
    {
        var touches = (fingers ?? new Vector2[0]).Select((point, i) => new Touch { position = point, phase = TouchPhase.Began }).ToArray();
        // Fingers are matched by index only; a finger beyond the last frame's count keeps the
        // Began phase.
        for (var i = 0; i < Math.Min(touches.Length, lastTouches.Length); i++)
        {
            // Last frame at (100, 100) and now at (130, 100) gives a delta of (30, 0) and the
            // Moved phase; the same point again gives Stationary.
            touches[i].deltaPosition = new Vector2(touches[i].position.x - lastTouches[i].position.x, touches[i].position.y - lastTouches[i].position.y);
            touches[i].phase = touches[i].deltaPosition.x == 0 && touches[i].deltaPosition.y == 0 ? TouchPhase.Stationary : TouchPhase.Moved;
        }
        lastTouches = touches;
        SceneManager.Step(touches, escapeUp);
    }

    // The public method of the scene's script that has it, with the text, scene object, prefab or clip named.
    static Action Handler(string method, string argument)
    {
        // Only the first MonoBehaviour of each object is tried, in scene order, and only public
        // methods declared by the script's own class. The first method with the right name and
        // argument count wins, even when its argument then fails to resolve.
        foreach (var script in SceneManager.All().Select(g => g.GetComponent<MonoBehaviour>()).Where(s => s != null))
        {
            var found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            var parameters = found?.GetParameters();
            if (found == null || parameters.Length != (argument == null ? 0 : 1))
            {
                continue;
            }
            var type = parameters.FirstOrDefault()?.ParameterType;
            // A string parameter takes the word as it is, an AudioClip parameter takes the
            // UIManager clip of that name, and any other parameter takes the scene object of that
            // name; for example, ReplaceModel Pedrera passes the Pedrera prefab.
            object value = type == null || type == typeof(string) ? argument : type == typeof(AudioClip) ? Clip(argument) : Find(argument);
            // An argument that names nothing gives null, so the command is not understood.
            return value == null && argument != null ? null : () => found.Invoke(script, type == null ? null : new[] { value });
        }
        return null;
    }

    static AudioClip Clip(string name)
    {
        var ui = Find("UIManager").GetComponent<UIManager>();
        // Gives the first of UIManager's AudioClip field values, in field order, whose name
        // matches; null when none matches.
        return typeof(UIManager).GetFields().Select(f => f.GetValue(ui)).OfType<AudioClip>().FirstOrDefault(c => c.name == name);
    }

    /// <summary>
    /// Searches every object, inactive ones included, in scene order; when a name repeats, the
    /// first object wins.
    /// </summary>
    public static GameObject Find(string name) => SceneManager.All().FirstOrDefault(g => g.name == name);

    // The scene as the screen would show it, and the camera's audio.
    public static string Show()
    {
        var text = new StringBuilder();
        // Roots print in the order they became roots, so an object moved to the root later prints
        // after the others.
        foreach (var root in SceneManager.roots)
        {
            Show(root, "", text);
        }
        var audio = Find("Main Camera").GetComponent<AudioSource>();
        text.AppendLine("audio: " + (audio.clip == null ? "no clip" : audio.clip.name) + (audio.isPlaying ? ", playing" : ", not playing"));
        return text.ToString();
    }

    static void Show(GameObject item, string indent, StringBuilder text)
    {
        text.AppendLine(indent + item.name + " " + item.transform.position + " " + item.transform.eulerAngles + (item.activeSelf ? "" : " (inactive)"));
        // The children of an inactive object are left out.
        for (var i = 0; item.activeSelf && i < item.transform.childCount; i++)
        {
            Show(item.transform.GetChild(i).gameObject, indent + "  ", text);
        }
    }
}
