using System.Collections.Generic;
using LocalModels.Bean;

public class MergeItemModule
{
    private readonly List<MergeItemData> listData =
        ModuleManager.LoadTable<MergeItemBean>("MergeItem").ConvertAll(item => new MergeItemData(item));

    /// <summary>
    /// The item of that level, or null
    /// </summary>
    public MergeItemData GetDataByLevel(int level)
    {
        return listData.Find(item => item.Data.level == level);
    }

    /// <summary>
    /// The item of that id, or null
    /// </summary>
    public MergeItemData GetDataByID(int id)
    {
        return listData.Find(item => item.Data.id == id);
    }
}
