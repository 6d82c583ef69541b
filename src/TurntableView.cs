/// <summary>
/// The turntable (spin) screen; its insides did not come with the main screen
/// </summary>
public class TurntableView : ViewBase
{
    protected override void InitView()
    {
        base.InitView();
        AddCloseButton();
    }

    public override string GetViewName()
    {
        return "TurntableView";
    }
}
