/// <summary>
/// The discount offer screen; its insides did not come with the main screen
/// </summary>
public class DiscountPopupView : ViewBase
{
    protected override void InitView()
    {
        base.InitView();
        AddCloseButton();
    }

    public override string GetViewName()
    {
        return "DiscountPopupView";
    }
}
