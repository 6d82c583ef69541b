/// <summary>
/// The treasure box's reward screen; its insides did not come with the main screen
/// </summary>
public class TreasureBoxView : ViewBase
{
    protected override void InitView()
    {
        base.InitView();
        AddCloseButton();
    }

    public override string GetViewName()
    {
        return "TreasureBoxView";
    }
}
