/// <summary>
/// The screen that unlocks a cell; its insides did not come with the main screen
/// </summary>
public class UnLockCellView : ViewBase
{
    protected override void InitView()
    {
        base.InitView();
        AddCloseButton();
    }

    public override string GetViewName()
    {
        return "UnLockCellView";
    }
}
