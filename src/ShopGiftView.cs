/// <summary>
/// The diamond shop; its insides did not come with the main screen
/// </summary>
public class ShopGiftView : ViewBase
{
    protected override void InitView()
    {
        base.InitView();
        AddCloseButton();
    }

    public override string GetViewName()
    {
        return "ShopGiftView";
    }
}
