/// <summary>
/// The reward screen; its insides did not come with the main screen
/// </summary>
public class RewardView : ViewBase
{
    /// <summary>
    /// True while the screen is open
    /// </summary>
    public static bool isOpen;

    protected override void InitView()
    {
        base.InitView();
        AddCloseButton();
    }

    public override void OnOpen()
    {
        base.OnOpen();
        isOpen = true;
    }

    public override void OnClose()
    {
        base.OnClose();
        isOpen = false;
    }

    public override string GetViewName()
    {
        return "RewardView";
    }
}
