// The host's part: turns typed commands into the input Unity's player would deliver, and prints
// what is on screen. Each command is answered on the writer it is given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Keeps no state but the writer. Every command looks names up again in the live scene, so a name
/// from an earlier `show` may reach a different object later.
/// </summary>
internal class Player
{
    private const float SwipeLength = 300f;

    private readonly TextWriter output;

    public Player(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>Runs one command line; false when the program should end.</summary>
    public bool Execute(string line)
    {
        // Splits on spaces only and drops empty words, so "  click   Foo " gives [click, Foo]. A
        // name that contains a space cannot be addressed.
        var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        switch (words[0])
        {
            case "click":
                // A wrong word count only answers with the usage line, and nothing is delivered.
                return Answer(words.Length == 2 ? Click(words[1]) : Usage("click NAME"));
            case "drag":
                return Answer(words.Length == 3 ? Drag(words[1], words[2]) : Usage("drag NAME TARGET"));
            case "swipe":
                return Answer(words.Length == 3 ? Swipe(words[1], words[2]) : Usage("swipe NAME left|right"));
            case "back":
                Engine.PressKey(KeyCode.Escape);
                Engine.Step();
                return Answer("ok");
            case "wait":
                float seconds;
                // Parsed with the invariant culture, so "0.5" is accepted and "0,5" gets the usage
                // line. Extra words and a negative value get the usage line too.
                if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                {
                    return Answer(Usage("wait SECONDS"));
                }
                Engine.Run(seconds);
                return Answer("ok");
            case "show":
                // Screen ends every line with a newline, so the closing "ok" marks where the
                // listing ends.
                output.Write(Screen());
                return Answer("ok");
            case "pause":
                Engine.SetPaused(true);
                return Answer("ok");
            case "resume":
                Engine.SetPaused(false);
                return Answer("ok");
            case "quit":
                // Quit replies without going through Answer and returns false directly, so it ends
                // the program whether or not a quit was requested.
                Engine.SetPaused(true);
                PlayerPrefs.Save();
                output.WriteLine("ok");
                return false;
            default:
                return Answer("unknown command: " + words[0]);
        }
    }

    private bool Answer(string text)
    {
        output.WriteLine(text);
        output.Flush();
        // Every reply except quit's ends here, so a command whose handler sets
        // Application.QuitRequested still gets its reply before the program ends.
        return !Application.QuitRequested;
    }

    private static string Usage(string usage)
    {
        return "usage: " + usage;
    }

    private string Click(string name)
    {
        var target = Find(name);
        if (target == null)
        {
            return "nothing named " + name + " on screen";
        }
        // Deliver hands a throwing handler's exception to Engine.Report, so the reply is still
        // "ok".
        Deliver(() => Pointer.Click(target));
        return "ok";
    }

    private string Drag(string name, string targetName)
    {
        var from = Find(name);
        var to = Find(targetName);
        if (from == null || to == null)
        {
            return "nothing named " + (from == null ? name : targetName) + " on screen";
        }
        // The target object supplies only its screen position; the source object is dragged from
        // its own position to there.
        Deliver(() => Pointer.Drag(from, ScreenPosition(from), ScreenPosition(to), 10));
        return "ok";
    }

    private string Swipe(string name, string direction)
    {
        // The direction is checked before the name, so "swipe Missing up" gets the usage line.
        if (direction != "left" && direction != "right")
        {
            return Usage("swipe NAME left|right");
        }
        var target = Find(name);
        if (target == null)
        {
            return "nothing named " + name + " on screen";
        }
        Vector2 from = ScreenPosition(target);
        // An object at (500, 800) swiped left is dragged to (200, 800).
        Vector2 to = from + new Vector2(direction == "left" ? -SwipeLength : SwipeLength, 0);
        Deliver(() => Pointer.Drag(target, from, to, 10));
        return "ok";
    }

    /// <summary>An exception in a handler is logged and the game goes on, as in Unity.</summary>
    private static void Deliver(Action input)
    {
        try
        {
            input();
        }
        catch (Exception e)
        {
            Engine.Report(e);
        }
    }

    /// <summary>UI objects live in screen space; scene objects are seen through the main camera.</summary>
    private static Vector2 ScreenPosition(GameObject go)
    {
        // A RectTransform's position is used unchanged as a screen point. With no main camera, a
        // scene object's world position is used the same way.
        if (go.transform is RectTransform || Camera.main == null)
        {
            return go.transform.position;
        }
        return Camera.main.WorldToScreenPoint(go.transform.position);
    }

    /// <summary>A UI object moved off the screen's edges (a hidden tab) is not on screen.</summary>
    private static bool OnScreen(GameObject go)
    {
        // The bounds are inclusive: a UI object at x = Screen.width counts as on screen, and one
        // at x = -1 does not.
        if (!(go.transform is RectTransform))
        {
            return true;
        }
        Vector3 position = go.transform.position;
        return position.x >= 0 && position.x <= UnityEngine.Screen.width && position.y >= 0 && position.y <= UnityEngine.Screen.height;
    }

    /// <summary>Active objects on screen in scene order; NAME#k is the k-th of that name (from 1), as `show` numbers them.</summary>
    public static GameObject Find(string name)
    {
        int index = 1;
        int hash = name.LastIndexOf('#');
        // A '#' at index 0 is not a suffix, so "#2" is looked up literally. "Cat#2" gives the name
        // "Cat" and index 2, which skips one match. A failed parse, as in "Cat#x", leaves index 0
        // and the name whole. Skip(-1) skips nothing, so the first object named "Cat#x" is
        // returned.
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index))
        {
            name = name.Substring(0, hash);
        }
        return ActiveObjects().Where(go => go.name == name && OnScreen(go)).Skip(index - 1).FirstOrDefault();
    }

    private static IEnumerable<GameObject> ActiveObjects()
    {
        return Engine.Roots.SelectMany(root => Walk(root.transform)).ToList();
    }

    private static IEnumerable<GameObject> Walk(Transform transform)
    {
        return transform.Subtree(true).Select(t => t.gameObject);
    }

    /// <summary>A cat's level id; -1 for a cat object that is being hidden and holds no cat.</summary>
    private static int CatId(Cat cat)
    {
        // A cat object that holds no cat throws here. Any NullReferenceException becomes -1, which
        // Screen drops.
        try
        {
            return cat.GetId;
        }
        catch (NullReferenceException)
        {
            return -1;
        }
    }

    /// <summary>A popup's class; a popup with no class of its own goes by its object's name.</summary>
    private static string PopupName(BasePopup popup)
    {
        var type = popup.GetType();
        // Only these three types fall back to the object's name, with every "(Clone)" removed, so
        // "X(Clone)" lists as "X". Any other subclass lists by its type name.
        bool plain = type == typeof(BasePopup) || type == typeof(FallAnimationPopup) || type == typeof(ScaleGrowUpAnimationPopup);
        return plain ? popup.name.Replace("(Clone)", "") : type.Name;
    }

    /// <summary>The money, region, field and open popups, then the names click and drag can address.</summary>
    public static string Screen()
    {
        var text = new System.Text.StringBuilder();
        var invariant = CultureInfo.InvariantCulture;
        // Before PlayerData is initialised, the money and region lines are left out and the
        // listing starts at the field line.
        if (PlayerData.IsInited)
        {
            var money = PlayerData.PlayerResourcesData;
            var progress = PlayerData.PlayerProgressData;
            // Coins are floored for display, so 12.9 prints as 12.
            text.AppendLine(string.Format(invariant, "money: coins={0} diamonds={1} cps={2} safe={3}",
                Math.Floor(money.Coins), money.Diamonds, money.CoinsPerSecond, money.SafeDiamonds));
            text.AppendLine(string.Format(invariant, "region: actual={0} opened={1} universe={2} level={3}",
                PlayerData.ActualRegion, progress.GetCountOpenedRegions, progress.GetActualUniverse,
                progress.GetLevelOfUniverse(progress.GetActualUniverse)));
        }
        var active = ActiveObjects().ToList();
        // Ids sort ascending with duplicates kept, so cats 3, 1, 3 print as "1,3,3". Hidden cat
        // objects are left out.
        var cats = active.Select(go => go.GetComponent<Cat>()).Where(cat => cat != null).Select(CatId).Where(id => id >= 0).OrderBy(id => id);
        text.AppendLine("field: capsules=" + active.Count(go => go.GetComponent<Capsule>() != null) + " cats=" + string.Join(",", cats));
        var popups = active.Select(go => go.GetComponent<BasePopup>()).Where(popup => popup != null).ToList();
        text.AppendLine("popups: " + string.Join(",", popups.Select(PopupName)));
        foreach (var popup in popups)
        {
            var texts = Walk(popup.transform).Select(go => go.GetComponent<Text>())
                .Where(label => label != null && label.enabled && !string.IsNullOrEmpty(label.text) && UiVisibility.IsVisible(label.gameObject))
                .Select(label => label.text.Replace("\n", " "));
            text.AppendLine("  " + PopupName(popup) + ": " + string.Join(" | ", texts));
        }
        // GetComponentInParent also checks the object itself, so a popup's own Text is excluded
        // too. Each line reads name=text.
        var screenTexts = active.Where(go => go.transform.GetComponentInParent<BasePopup>() == null).Select(go => go.GetComponent<Text>())
            .Where(label => label != null && label.enabled && !string.IsNullOrEmpty(label.text) && UiVisibility.IsVisible(label.gameObject) && OnScreen(label.gameObject))
            .Select(label => label.name + "=" + label.text.Replace("\n", " "));
        text.AppendLine("screen: " + string.Join(" | ", screenTexts));
        var seen = new Dictionary<string, int>();
        var clickable = new List<string>();
        var draggable = new List<string>();
        foreach (var go in active.Where(OnScreen))
        {
            int count;
            // Counting happens before the visibility check, the same way Find counts, so the
            // numbers agree. If the first "Button" is hidden, the visible second one lists as
            // "Button#2", and Find("Button#2") returns it.
            seen.TryGetValue(go.name, out count);
            seen[go.name] = ++count;
            if (!UiVisibility.IsVisible(go))
            {
                continue;
            }
            string name = count == 1 ? go.name : go.name + "#" + count;
            // A pointer-down handler alone makes an object clickable, and one object may appear in
            // both lists.
            if (go.GetComponent<IPointerClickHandler>() != null || go.GetComponent<IPointerDownHandler>() != null)
            {
                clickable.Add(name);
            }
            if (go.GetComponent<IBeginDragHandler>() != null)
            {
                draggable.Add(name);
            }
        }
        text.AppendLine("click: " + string.Join(",", clickable));
        text.AppendLine("drag: " + string.Join(",", draggable));
        return text.ToString();
    }
}
