using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Constant;
using EnumType;
using UnityEngine;

/// <summary>
/// Starts the game: makes the UI root, opens the main screen and runs the game's one-second timer
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public Transform uiRoot;
    public UICamera uicamera;
    public GameObject objLoading;
    public AnimationCurve[] TweenArray;
    public GuideView guideView;

    /// <summary>
    /// Whether a video ad is ready
    /// </summary>
    public bool isVideoReward;

    public bool isTreasureReward;

    /// <summary>
    /// Seconds until the treasure box shows
    /// </summary>
    public int TreasureRewardCD = 85;

    public Dictionary<Function, FunctionUnLockData> FunctionsTable;

    private Coroutine goldLabelAni;
    private float lastTouchTime;

    private void Awake()
    {
        Instance = this;
        uiRoot = new GameObject("UIRoot").transform;
        uicamera = uiRoot.gameObject.AddComponent<UICamera>();
        objLoading = uiRoot.Find("Loading").gameObject;
        TweenArray = new[] {new AnimationCurve(), new AnimationCurve()};
        guideView = uiRoot.Find("GuideView").GetComponent<GuideView>();
        FunctionsTable = GameConfigSelf.FunctionUnLockLevel.ToDictionary(pair => pair.Key,
            pair => new FunctionUnLockData {function = pair.Key, unLockLevel = pair.Value});
        gameObject.AddComponent<PoolManager>();
        gameObject.AddComponent<PlaySoundManager>();
        UICamera.onPress = target => lastTouchTime = Time.time;
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnPlayerLevelUp, OnPlayerLevelUp);
        StartCoroutine(YieldGameTimer());
    }

    private void Start()
    {
        SingletonSelf<ViewManager>.GetSingleton().OpenView<MainView>("MainView");
    }

    #region 计时器

    private IEnumerator YieldGameTimer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            OnGameTimer();
        }
    }

    private void OnGameTimer()
    {
        var player = SingletonSelf<PlayerInfo>.GetSingleton();
        if (player.DoubleSpeedTime > 0)
        {
            player.DoubleSpeedTime--;
        }

        if (player.FiveEarningTime > 0)
        {
            player.FiveEarningTime--;
        }

        var mainView = SingletonSelf<ViewManager>.GetSingleton().GetView<MainView>("MainView");
        if (!isTreasureReward && --TreasureRewardCD <= 0)
        {
            isTreasureReward = true;
            mainView.ShowTreasureReward(true);
        }

        mainView.CheckDragonQueue();
        EventDispatcher.Instance.InvokeTrigger(EventNameList.GameTimer);
        EventDispatcher.Instance.InvokeTrigger(EventNameList.NoTouchEvent, Time.time - lastTouchTime);
    }

    /// <summary>
    /// Unix time in seconds
    /// </summary>
    public long GetTimeForScend()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Seconds since the time saved under key, or 0 when none was saved
    /// </summary>
    private static long GetOffsetTime(string key)
    {
        var time = PlayerPrefsTool.GetDataForString(key);
        return time == string.Empty ? 0 : Instance.GetTimeForScend() - long.Parse(time);
    }

    #endregion

    private void OnApplicationQuit()
    {
        PlayerPrefsTool.SaveData(PlayerPrefsTool.Application_Quit_Time, GetTimeForScend().ToString());
        EventDispatcher.Instance.InvokeTrigger(EventNameList.OnApplicationQuit);
    }

    #region 功能解锁

    public FunctionUnLockData GetFunctionUnLock(Function function)
    {
        return FunctionsTable[function];
    }

    private void OnPlayerLevelUp(object value)
    {
        var level = (int) value;
        foreach (var data in FunctionsTable.Values.Where(item => item.unLockLevel == level))
        {
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnFunctionUnLock, data.function);
        }
    }

    #endregion

    #region 幸运奖励

    /// <summary>
    /// Starts the lucky bonus cooldown now
    /// </summary>
    public static void GetGudieReward()
    {
        PlayerPrefsTool.SaveData(PlayerPrefsTool.Gudie_Reward_Time, Instance.GetTimeForScend().ToString());
    }

    /// <summary>
    /// Seconds since the last lucky bonus, 0 when there was none
    /// </summary>
    public static long GetGudieRewardTime()
    {
        return GetOffsetTime(PlayerPrefsTool.Gudie_Reward_Time);
    }

    #endregion

    #region 场景

    /// <summary>
    /// Leaving a scene counts as leaving the game at that moment, so the offline earnings that the next
    /// open pays start from it
    /// </summary>
    public void GoToScene(int sceneID)
    {
        PlayerPrefsTool.SceneID = sceneID;
        var now = GetTimeForScend().ToString();
        PlayerPrefsTool.SaveData(PlayerPrefsTool.Leave_Scene_Time, now);
        PlayerPrefsTool.SaveData(PlayerPrefsTool.Application_Quit_Time, now);
    }

    /// <summary>
    /// Seconds since a scene was last left, 0 when none was
    /// </summary>
    public static long OffsetLevealScene()
    {
        return GetOffsetTime(PlayerPrefsTool.Leave_Scene_Time);
    }

    public static void ChangeScene()
    {
        SingletonSelf<ViewManager>.GetSingleton().OpenView<MainView>("MainView");
    }

    public bool IsUnlockScene(int sceneID)
    {
        return sceneID == 1 || GetFunctionUnLock(Function.NewScene).isUnLock;
    }

    /// <summary>
    /// Goes back to scene 1 when the saved scene is locked
    /// </summary>
    public void CheckSceneOpen()
    {
        if (!IsUnlockScene(PlayerPrefsTool.SceneID))
        {
            PlayerPrefsTool.SceneID = 1;
        }
    }

    #endregion

    /// <summary>
    /// Counts the label up from one amount to the other when gold is added; a spend shows the new amount
    /// at once
    /// </summary>
    public void OnGoldLabelAni(UILabel label, double from, double to, double add)
    {
        if (goldLabelAni != null)
        {
            StopCoroutine(goldLabelAni);
        }

        goldLabelAni = StartCoroutine(YieldGoldLabelAni(label, add > 0 ? from : to, to));
    }

    private IEnumerator YieldGoldLabelAni(UILabel label, double from, double to)
    {
        const int steps = 4;
        for (var i = 1; i <= steps; i++)
        {
            label.text = ViewTools.GoldToString(from + (to - from) * i / steps);
            yield return null;
        }
    }

    public void ShowRate()
    {
        SDKManager.ShowRate();
    }
}
