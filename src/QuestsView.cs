/// <summary>
/// The quests screen; its insides did not come with the main screen
/// </summary>
public class QuestsView : ViewBase
{
    protected override void InitView()
    {
        base.InitView();
        AddCloseButton();
    }

    /// <summary>
    /// The main screen stops showing gold changes while the quests screen is open
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        SingletonSelf<ViewManager>.GetSingleton().GetView<MainView>("MainView").RegisterGoldEvent();
    }

    public override string GetViewName()
    {
        return "QuestsView";
    }
}
