using EnumType;

namespace LocalModels.Bean
{
    /// <summary>
    /// Row of Config/Quests: a quest is complete when its type's value reaches target
    /// </summary>
    public class QuestsBean
    {
        public QuestsType type;
        public int target;
    }
}
