using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Constant;
using EnumType;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Helpers shared by the screens
/// </summary>
public static class ViewTools
{
    /// <summary>
    /// Gold as a whole number
    /// </summary>
    public static string GoldToString(double gold)
    {
        return Math.Floor(gold).ToString("0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "RRGGBB", with or without '#'
    /// </summary>
    public static Color HexToColor(string hex)
    {
        var value = Convert.ToInt32(hex.TrimStart('#'), 16);
        return new Color((value >> 16 & 255) / 255f, (value >> 8 & 255) / 255f, (value & 255) / 255f);
    }

    /// <summary>
    /// Seconds as hh:mm:ss
    /// </summary>
    public static string TimeToString(out int hour, out int minute, out int second, int time)
    {
        hour = time / 3600;
        minute = time % 3600 / 60;
        second = time % 60;
        return $"{hour:00}:{minute:00}:{second:00}";
    }

    /// <summary>
    /// A shuffled copy
    /// </summary>
    public static List<T> RandomList<T>(List<T> list)
    {
        var result = new List<T>(list);
        for (var i = result.Count - 1; i > 0; i--)
        {
            var j = Random.Range(0, i + 1);
            (result[i], result[j]) = (result[j], result[i]);
        }

        return result;
    }

    public static void SetBtnState(UIButton btn, bool isEnabled)
    {
        btn.isEnabled = isEnabled;
    }

    /// <summary>
    /// Gives the player count of that item
    /// </summary>
    public static void DoConsume(ItemType type, int count)
    {
        switch (type)
        {
            case ItemType.Diamon:
                SingletonSelf<PlayerInfo>.GetSingleton().Diamonds += count;
                break;
        }
    }

    /// <summary>
    /// Highest item level on the grid, 1 when it is empty
    /// </summary>
    public static int GetAllCellMaxLevel()
    {
        var mergeItemList = SingletonSelf<ViewManager>.GetSingleton().GetView<MainView>("MainView").GetAllMergeItemList();
        return mergeItemList.Select(item => item.mergeItemData.Data.level).DefaultIfEmpty(1).Max();
    }

    /// <summary>
    /// Shows the quests' new icon while any quest has reached its target
    /// </summary>
    public static void CheckQuestsIsComplete()
    {
        var isComplete = ModuleManager.GetQuestsModule().listQuests
            .Exists(item => QuestsModule.GetAchievementData(item.type) >= item.target);
        EventDispatcher.Instance.InvokeTrigger(EventNameList.OnShowQuestsNewIcon, isComplete);
    }

    #region Tween

    /// <summary>
    /// Plays the tweens under parent of that group (0: all)
    /// </summary>
    public static TweenElement PlayTweenElement(TweenElement tweenElement, Transform parent,
        TweentriggerType type = TweentriggerType._selected, int group = 0)
    {
        tweenElement = tweenElement ?? parent.GetComponent<TweenElement>();
        foreach (var tweener in tweenElement.GetTweeners(group))
        {
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }

        return tweenElement;
    }

    /// <summary>
    /// Sets the tweens under parent of that group (0: all) back to their start
    /// </summary>
    public static TweenElement ResetTweenElement(TweenElement tweenElement, Transform parent, int group = 0)
    {
        tweenElement = tweenElement ?? parent.GetComponent<TweenElement>();
        foreach (var tweener in tweenElement.GetTweeners(group))
        {
            tweener.ResetToBeginning();
        }

        return tweenElement;
    }

    #endregion
}
