using System.Collections.Generic;
using EnumType;
using LocalModels.Bean;

public class QuestsModule
{
    public readonly List<QuestsBean> listQuests = ModuleManager.LoadTable<QuestsBean>("Quests");

    /// <summary>
    /// The highest value reached for that quest type (saved)
    /// </summary>
    public static int GetAchievementData(QuestsType type)
    {
        return PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Quests_Value + type, 0);
    }

    /// <summary>
    /// Keeps the highest value per type and refreshes the quests' new icon
    /// </summary>
    public static void OnAchievementDataChange(QuestsType type, int value)
    {
        if (value > GetAchievementData(type))
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Quests_Value + type, value);
        }

        ViewTools.CheckQuestsIsComplete();
    }
}
