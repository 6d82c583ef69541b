/// <summary>
/// The double speed offer; its insides did not come with the main screen
/// </summary>
public class DoubleSpeedView : ViewBase
{
    protected override void InitView()
    {
        base.InitView();
        AddCloseButton();
    }

    public override string GetViewName()
    {
        return "DoubleSpeedView";
    }
}
