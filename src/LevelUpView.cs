/// <summary>
/// The player's level-up screen; its insides did not come with the main screen
/// </summary>
public class LevelUpView : ViewBase
{
    protected override void InitView()
    {
        base.InitView();
        AddCloseButton();
    }

    /// <summary>
    /// Opens the function-unlock popup that waited for this screen to close
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        SingletonSelf<ViewManager>.GetSingleton().GetView<MainView>("MainView").ShowFunctionUnLockTweenEvent?.Invoke();
    }

    public override string GetViewName()
    {
        return "LevelUpView";
    }
}
