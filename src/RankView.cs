/// <summary>
/// The ranking screen; its insides did not come with the main screen
/// </summary>
public class RankView : ViewBase
{
    protected override void InitView()
    {
        base.InitView();
        AddCloseButton();
    }

    public override string GetViewName()
    {
        return "RankView";
    }
}
