using EnumType;

/// <summary>
/// Tells of a newly unlocked function, opened with that Function
/// </summary>
public class FunctionUnLockView : ViewBase
{
    private UILabel lblFunction;
    private Function function;

    protected override void InitView()
    {
        base.InitView();
        lblFunction = transform.Find("lblFunction").GetComponent<UILabel>();
        AddCloseButton();
    }

    public override void OnOpen()
    {
        base.OnOpen();
        function = (Function) viewArgs[0];
        lblFunction.text = function.ToString();
        // Shown now, so no screen holds it any more
        SingletonSelf<ViewManager>.GetSingleton().GetView<MainView>("MainView").ShowFunctionUnLockTweenEvent = null;
    }

    /// <summary>
    /// The function's icon then flies to its button
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        SingletonSelf<ViewManager>.GetSingleton().GetView<MainView>("MainView")
            .ShowFunctionUnLockTween("UI_Function_" + function);
    }

    public override string GetViewName()
    {
        return "FunctionUnLockView";
    }
}
