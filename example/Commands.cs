using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using EnumType;
using UnityEngine;

/// <summary>
/// What the engine does for the game's first scene, in a console: it makes the GameManager object,
/// runs frames, and turns each command into a tap, a drag, an event, frame time or a printout.
/// </summary>
public class Commands
{
    private readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>
    /// Makes the GameManager and runs a second of frames, so the main screen is open
    /// </summary>
    public void Start()
    {
        new GameObject("GameManager").AddComponent<GameManager>();
        EngineLoop.Run(1f);
        // The runway's drop target is in the prefab, but only a drag reaches it, and the engine
        // stand-in makes a prefab's object only when the game's code finds it
        GameManager.Instance.uiRoot.Find("MainView/GroupRunway/Enter");
    }

    /// <summary>
    /// Runs one command; false after quit
    /// </summary>
    public bool Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "click":
                    UICamera.Click(Locate(words[1]));
                    break;
                case "drag":
                    UICamera.Drag(Locate(words[1]), Locate(words[2]));
                    break;
                case "send":
                    var values = words.Skip(2).Select(ParseValue).ToArray();
                    EventDispatcher.Instance.InvokeTrigger(words[1], values.Length > 1 ? values : values.FirstOrDefault());
                    break;
                case "call":
                    Call(words[1], words.Skip(2).ToArray());
                    break;
                case "wait":
                    EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    Application.Quit();
                    return false;
                default:
                    output.WriteLine("unknown command: " + words[0] + " (click, drag, send, call, wait, show, quit)");
                    break;
            }
        }
        catch (Exception exception)
        {
            output.WriteLine("error: " + exception.Message);
        }

        return true;
    }

    /// <summary>
    /// Runs a public method of the open MainView, as its prefab's tweens or another screen would, with
    /// the values parsed as send parses them; a comma list makes an array of the parameter's type
    /// </summary>
    private static void Call(string name, string[] words)
    {
        var method = typeof(MainView).GetMethods().FirstOrDefault(item => item.Name == name && item.GetParameters().Length == words.Length)
                     ?? throw new ArgumentException($"no method {name} of MainView with {words.Length} values");
        var values = method.GetParameters().Select((parameter, i) => parameter.ParameterType.IsArray
            ? MakeArray(parameter.ParameterType.GetElementType(), words[i].Split(',').Select(ParseValue).ToArray())
            : ParseValue(words[i]));
        method.Invoke(MainView(), BindingFlags.DoNotWrapExceptions, null, values.ToArray(), null);
    }

    private static Array MakeArray(Type elementType, object[] values)
    {
        var array = Array.CreateInstance(elementType, values.Length);
        Array.Copy(values, array, values.Length);
        return array;
    }

    /// <summary>
    /// The object at a path from the UI root, or for "cell:N" the item in cell N (the cell when it is
    /// empty). Only an object that exists is found: the engine stand-in's Find would make a missing one.
    /// </summary>
    private static GameObject Locate(string path)
    {
        if (path.StartsWith("cell:"))
        {
            var cellItem = MainView().listCellItem[int.Parse(path.Substring(5))];
            return cellItem.IsHaveMergeItem() ? cellItem.GetItem.gameObject : cellItem.gameObject;
        }

        var node = GameManager.Instance.uiRoot;
        foreach (var name in path.Split('/'))
        {
            node = Enumerable.Range(0, node.childCount).Select(node.GetChild).FirstOrDefault(child => child.name == name)
                   ?? throw new ArgumentException("nothing at " + path);
        }

        return node.gameObject;
    }

    /// <summary>
    /// 12 int, 1.5 double, 5f float, true/false, Type.Member an enum of EnumType, cell:N an item
    /// </summary>
    private static object ParseValue(string word)
    {
        var culture = CultureInfo.InvariantCulture;
        if (word.StartsWith("cell:"))
        {
            return Locate(word).GetComponentInParent<MergeItem>() ?? throw new ArgumentException(word + " is empty");
        }

        if (bool.TryParse(word, out var flag))
        {
            return flag;
        }

        if (word.EndsWith("f") && float.TryParse(word.TrimEnd('f'), NumberStyles.Float, culture, out var single))
        {
            return single;
        }

        if (int.TryParse(word, NumberStyles.Integer, culture, out var number))
        {
            return number;
        }

        if (double.TryParse(word, NumberStyles.Float, culture, out var real))
        {
            return real;
        }

        var parts = word.Split('.');
        var enumType = typeof(Function).Assembly.GetType("EnumType." + parts[0]);
        return parts.Length == 2 && enumType != null && enumType.IsEnum
            ? Enum.Parse(enumType, parts[1])
            : throw new ArgumentException("not a value: " + word);
    }

    /// <summary>
    /// The open objects under the UI root, every active label and sprite outside the cells, and the
    /// grid one cell a line
    /// </summary>
    private void Show()
    {
        var root = GameManager.Instance.uiRoot;
        var open = Enumerable.Range(0, root.childCount).Select(root.GetChild).Where(child => child.gameObject.activeSelf);
        output.WriteLine("open: " + string.Join(" ", open.Select(child => child.name)));
        foreach (var label in root.GetComponentsInChildren<UILabel>())
        {
            output.WriteLine($"{PathOf(label.transform)}: {label.text}");
        }

        foreach (var sprite in root.GetComponentsInChildren<UISprite>().Where(item => item.GetComponentInParent<CellItem>() == null))
        {
            output.WriteLine($"{PathOf(sprite.transform)} [{sprite.spriteName}]");
        }

        foreach (var cellItem in MainView().listCellItem)
        {
            var item = cellItem.GetItem;
            var state = item == null ? "empty" : "level " + item.mergeItemData.Data.level;
            state += item != null && item.IsBox ? ", box" : "";
            state += item != null && item.IsRunState ? ", runway" : "";
            output.WriteLine($"cell {cellItem.CellIndex}: {(cellItem.IsLock ? "locked" : "unlocked")}, {state}");
        }
    }

    private static string PathOf(Transform transform)
    {
        var path = transform.name;
        for (var node = transform.parent; node != GameManager.Instance.uiRoot; node = node.parent)
        {
            path = node.name + "/" + path;
        }

        return path;
    }

    private static MainView MainView()
    {
        return SingletonSelf<ViewManager>.GetSingleton().GetView<MainView>("MainView");
    }
}
