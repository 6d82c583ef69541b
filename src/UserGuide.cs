/// <summary>
/// A step of the guide, and whether it was played (saved)
/// </summary>
public class UserGuide
{
    public int ID;

    public bool IsPlay
    {
        get => PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.Guide_Play + ID);
        set => PlayerPrefsTool.SaveData(PlayerPrefsTool.Guide_Play + ID, value);
    }
}
