/// <summary>
/// The player's level-up screen; its insides did not come with the main screen
/// </summary>
public class LevelUpView : ViewBase
{
    protected override void InitView()
    {
        base.InitView();
        AddCloseButton();
    }

    public override string GetViewName()
    {
        return "LevelUpView";
    }
}
