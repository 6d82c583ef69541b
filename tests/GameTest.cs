using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Constant;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the start does, with its own PlayerPrefs file and fresh static state
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly string prefsPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter error = Console.Error;
    private Commands commands;

    /// <summary>
    /// What the game logged (sounds, analytics events)
    /// </summary>
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefsPath);
        Console.SetError(log);
    }

    protected static PlayerInfo Player => SingletonSelf<PlayerInfo>.GetSingleton();

    protected static MainView Main => SingletonSelf<ViewManager>.GetSingleton().GetView<MainView>("MainView");

    protected static GameManager Game => GameManager.Instance;

    /// <summary>
    /// A new start in the same process: the engine and every static value begin again, the saved
    /// values stay
    /// </summary>
    protected void Start()
    {
        EngineLoop.Reset();
        foreach (var type in new[] {typeof(MainView), typeof(GameObject)}.SelectMany(item => item.Assembly.GetTypes()))
        {
            var closed = type.GetConstructor(Type.EmptyTypes) != null && !type.IsAbstract && !type.ContainsGenericParameters
                ? typeof(SingletonSelf<>).MakeGenericType(type)
                : type;
            foreach (var target in new[] {type, closed}.Where(item => !item.ContainsGenericParameters))
            {
                foreach (var field in target.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                             .Where(item => !item.IsInitOnly && !item.IsLiteral))
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
        }

        EventDispatcher.Instance = new EventDispatcher();
        commands = new Commands(output);
        commands.Start();
    }

    /// <summary>
    /// Quits, then starts again
    /// </summary>
    protected void Restart()
    {
        Run("quit");
        Start();
    }

    /// <summary>
    /// A first start past the guide's first step, as a returning player
    /// </summary>
    protected void StartReturning()
    {
        PlayerPrefs.SetInt(PlayerPrefsTool.Guide_Play + 1, 1);
        Start();
    }

    /// <summary>
    /// Runs the start's commands; what they printed
    /// </summary>
    protected string Run(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        foreach (var line in lines)
        {
            commands.Execute(line);
        }

        return output.ToString();
    }

    protected static string SavedGrid => PlayerPrefs.GetString(PlayerPrefsTool.Player_Cell_Info);

    /// <summary>
    /// The clip the game played last
    /// </summary>
    protected static string Sound => PlaySoundManager.Instance.GetComponent<AudioSource>().clip.name;

    protected static CellItem Cell(int index)
    {
        return Main.listCellItem[index];
    }

    /// <summary>
    /// Puts an item of that level in the cell, as quick buy does
    /// </summary>
    protected MergeItem Put(int index, int level)
    {
        Run($"call CreateGuideItem {level} {index} false");
        return Cell(index).GetItem;
    }

    protected static T Find<T>(string path) where T : Component
    {
        return Game.uiRoot.Find(path).GetComponent<T>();
    }

    protected static bool IsShown(string path)
    {
        return Game.uiRoot.Find(path).gameObject.activeInHierarchy;
    }

    protected static void Send(string eventName, object value = null)
    {
        EventDispatcher.Instance.InvokeTrigger(eventName, value);
    }

    public void Dispose()
    {
        Console.SetError(error);
        EngineLoop.Reset();
        File.Delete(prefsPath);
    }
}
