/// <summary>
/// The settings screen; its insides did not come with the main screen
/// </summary>
public class SettingView : ViewBase
{
    protected override void InitView()
    {
        base.InitView();
        AddCloseButton();
    }

    public override string GetViewName()
    {
        return "SettingView";
    }
}
