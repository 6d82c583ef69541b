using System;

/// <summary>
/// Gold earned while away, or a lucky bonus; collecting it closes the screen
/// </summary>
public class OffLineRewardView : ViewBase
{
    /// <summary>
    /// True while the screen is open
    /// </summary>
    public static bool isOpen;

    private UILabel lblTitle;
    private UILabel lblGold;
    private double rewardGold;
    private Action onCloseEvent;

    protected override void InitView()
    {
        base.InitView();
        lblTitle = transform.Find("lblTitle").GetComponent<UILabel>();
        lblGold = transform.Find("lblGold").GetComponent<UILabel>();
        transform.Find("btnCollect").GetComponent<UIButton>().onClick.Add(new EventDelegate(OnBtnCollectClick));
    }

    public override void OnOpen()
    {
        base.OnOpen();
        isOpen = true;
    }

    public override void OnClose()
    {
        base.OnClose();
        isOpen = false;
    }

    /// <summary>
    /// Shows the offline earnings
    /// </summary>
    public void RefreshUI(double gold)
    {
        InitMenu(gold, null, "OFFLINE EARNINGS");
    }

    /// <summary>
    /// Shows gold under a title; onClose runs when it is collected
    /// </summary>
    public void InitMenu(double gold, Action onClose, string title)
    {
        rewardGold = gold;
        onCloseEvent = onClose;
        lblTitle.text = title;
        lblGold.text = ViewTools.GoldToString(gold);
    }

    private void OnBtnCollectClick()
    {
        var player = SingletonSelf<PlayerInfo>.GetSingleton();
        player.Gold += rewardGold;
        player.TotalEarnings += rewardGold;
        SingletonSelf<ViewManager>.GetSingleton().GetView<MainView>("MainView").GetOffLineGold();
        onCloseEvent?.Invoke();
        OnClose();
    }

    public override string GetViewName()
    {
        return "OffLineRewardView";
    }
}
