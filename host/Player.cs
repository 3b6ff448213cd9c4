// The engine's part of input and drawing: turns a player's typed commands into keys, swipes,
// taps and button presses, runs the frames they need, and prints what is on screen.
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    public const string Help = "Commands: key up|down|left|right, swipe up|down|left|right, tap NAME, click NAME, wait SECONDS, show";

    /// <summary>
    /// Splits off the first word as the command and keeps the rest, trimmed, as one argument, so
    /// names with spaces survive: "tap Main Camera" gives "Main Camera". An empty reply means the
    /// command ran, and any other reply is a message for the player.
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, System.StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                return "";
            case "key":
                return Key(argument);
            case "swipe":
                return Swipe(argument);
            case "tap":
                return Tap(argument);
            case "click":
                return Click(argument);
            case "wait":
                float seconds;
                // The invariant culture lets "0.5" parse on any machine locale. EngineLoop.Run
                // rounds seconds times 60, so "wait 0.5" runs 30 frames and anything up to 1/120 s
                // runs none.
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    return "wait needs a number of seconds";
                }
                EngineLoop.Run(seconds);
                return "";
            case "show":
                return Show();
            default:
                return Help;
        }
    }

    /// <summary>
    /// Unit steps with y pointing up, as screen coordinates run. Any other name, including a
    /// different case, gives null, and Swipe turns that into its message.
    /// </summary>
    static Vector2? Direction(string name)
    {
        switch (name)
        {
            case "up": return new Vector2(0f, 1f);
            case "down": return new Vector2(0f, -1f);
            case "left": return new Vector2(-1f, 0f);
            case "right": return new Vector2(1f, 0f);
            default: return null;
        }
    }

    // An arrow key released.
    public static string Key(string direction)
    {
        switch (direction)
        {
            case "up": Input.SetKeyUp(KeyCode.UpArrow); break;
            case "down": Input.SetKeyUp(KeyCode.DownArrow); break;
            case "left": Input.SetKeyUp(KeyCode.LeftArrow); break;
            case "right": Input.SetKeyUp(KeyCode.RightArrow); break;
            default: return "key needs up, down, left or right";
        }
        // One frame lets scripts see the release before Input.EndFrame runs at the end of that
        // frame.
        EngineLoop.Frame();
        return "";
    }

    // A touch begins mid-screen and ends half a screen's height away.
    public static string Swipe(string direction)
    {
        Vector2? d = Direction(direction);
        if (d == null)
        {
            return "swipe needs up, down, left or right";
        }
        Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Input.SetTouch(new Touch { position = start, phase = TouchPhase.Began, tapCount = 1 });
        // Began and Ended land on separate frames, so a script sees the touch start before it
        // ends.
        EngineLoop.Frame();
        // The distance is half the screen height on both axes, so every swipe has the same length:
        // on an 800 by 600 screen, a right swipe goes from (400, 300) to (700, 300).
        Vector2 end = new Vector2(start.x + d.Value.x * Screen.height / 2f, start.y + d.Value.y * Screen.height / 2f);
        Input.SetTouch(new Touch { position = end, phase = TouchPhase.Ended, tapCount = 1 });
        EngineLoop.Frame();
        return "";
    }

    // Mouse down and up at the object's place on screen.
    public static string Tap(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            return "nothing active is called " + name;
        }
        // Camera.main finds the camera tagged MainCamera that every scene builds. The press and
        // the release each get their own frame.
        Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
        Input.SetMouseButtonDown(point);
        EngineLoop.Frame();
        Input.SetMouseButtonUp(point);
        EngineLoop.Frame();
        return "";
    }

    // Presses a button that is on screen and interactable.
    public static string Click(string name)
    {
        GameObject target = GameObject.Find(name);
        Button button = target == null ? null : target.GetComponent<Button>();
        if (button == null || !Visible(target.transform))
        {
            return "no button on screen is called " + name;
        }
        if (!button.interactable)
        {
            return name + " is disabled";
        }
        // onClick is invoked directly, so unlike Tap, the button's position and the camera play no
        // part.
        button.onClick.Invoke();
        // A second frame lets a scene that the button loaded run its Starts before it is shown.
        EngineLoop.Frame();
        EngineLoop.Frame();
        return "";
    }

    static bool Visible(Transform t)
    {
        // Walks up to the root. Every ancestor must be active and any Canvas on the way enabled,
        // so ResultBtn, under the disabled Canvas of PopUpBox, counts as not on screen.
        Canvas canvas = t.GetComponent<Canvas>();
        return t.gameObject.activeInHierarchy && (canvas == null || canvas.enabled) && (t.parent == null || Visible(t.parent));
    }

    // Each active object that shows a sprite, a text or a value, indented by its depth.
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        // Each root starts its own walk, in the order FindObjectsOfType returns the roots. TrimEnd
        // drops the last newline, so an empty screen gives an empty string.
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            if (t.parent == null)
            {
                Show(t, 0, screen);
            }
        }
        return screen.ToString().TrimEnd();
    }

    static void Show(Transform t, int depth, StringBuilder screen)
    {
        Canvas canvas = t.GetComponent<Canvas>();
        // activeSelf is enough here because an inactive parent has already returned before its
        // children are visited. An inactive or canvas-hidden object therefore hides its whole
        // subtree.
        if (!t.gameObject.activeSelf || (canvas != null && !canvas.enabled))
        {
            return;
        }
        StringBuilder parts = new StringBuilder();
        SpriteRenderer renderer = t.GetComponent<SpriteRenderer>();
        if (renderer != null && renderer.enabled && renderer.sprite != null)
        {
            parts.Append(" [" + renderer.sprite.name + "]");
        }
        Image image = t.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null)
        {
            parts.Append(" [" + image.sprite.name + "]");
        }
        Text text = t.GetComponent<Text>();
        if (text != null && text.enabled)
        {
            parts.Append(" \"" + text.text.Replace("\n", " / ") + "\"");
        }
        Slider slider = t.GetComponent<Slider>();
        if (slider != null)
        {
            // Up to two decimals with trailing zeros dropped: 0.5 prints 0.5, 1 prints 1 and 0.333
            // prints 0.33.
            parts.Append(" " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
        }
        Button button = t.GetComponent<Button>();
        if (button != null && !button.interactable)
        {
            parts.Append(" (disabled)");
        }
        // Objects with nothing to show print no line, but their children are still walked at depth
        // plus one, so indentation counts every ancestor: BtnResetAuth under DebugPanel prints as
        // "  BtnResetAuth [button]".
        if (parts.Length > 0)
        {
            screen.Append(new string(' ', 2 * depth)).Append(t.name).Append(parts).Append('\n');
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), depth + 1, screen);
        }
    }
}
