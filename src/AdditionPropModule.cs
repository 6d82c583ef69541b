using System.Collections.Generic;
using EnumType;
using LocalModels.Bean;

public class AdditionPropModule
{
    private readonly List<AdditionPropData> listData =
        ModuleManager.LoadTable<AdditionPropBean>("AdditionProp").ConvertAll(item => new AdditionPropData(item));

    /// <summary>
    /// The row of the player's level of that prop (saved, 1 at first)
    /// </summary>
    public AdditionPropData GetNowAdditionPropData(AdditionPropType type)
    {
        var level = PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.AdditionProp_Level + type, 1);
        return listData.Find(item => item.Data.type == type && item.Data.level == level);
    }
}
