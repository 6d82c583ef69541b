/// <summary>
/// Shows a newly made highest item level
/// </summary>
public class UnLockNewMergeView : ViewBase
{
    protected override void InitView()
    {
        base.InitView();
        AddCloseButton();
    }

    /// <summary>
    /// Runs the function-unlock popup and the level-up that waited for this screen to close, in the
    /// order a level-up runs them
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        var mainView = SingletonSelf<ViewManager>.GetSingleton().GetView<MainView>("MainView");
        mainView.ShowFunctionUnLockTweenEvent?.Invoke();
        mainView.openLevelUpViewEvent?.Invoke(SingletonSelf<PlayerInfo>.GetSingleton().Level);
        mainView.openLevelUpViewEvent = null;
    }

    public override string GetViewName()
    {
        return "UnLockNewMergeView";
    }
}
