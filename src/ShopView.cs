/// <summary>
/// The shop; its insides did not come with the main screen
/// </summary>
public class ShopView : ViewBase
{
    protected override void InitView()
    {
        base.InitView();
        AddCloseButton();
    }

    /// <summary>
    /// The main screen stops showing gold changes while the shop is open
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        SingletonSelf<ViewManager>.GetSingleton().GetView<MainView>("MainView").RegisterGoldEvent();
    }

    public override string GetViewName()
    {
        return "ShopView";
    }
}
