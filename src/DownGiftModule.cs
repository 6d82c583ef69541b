using System.Collections.Generic;
using System.Linq;
using LocalModels.Bean;

public class DownGiftModule
{
    private readonly List<DownGiftData> listData =
        ModuleManager.LoadTable<DownGiftBean>("DownGift").ConvertAll(item => new DownGiftData(item));

    /// <summary>
    /// The weight row at that position, counted from 1, or null
    /// </summary>
    public DownGiftData GetDataByLevel(int row)
    {
        return listData.ElementAtOrDefault(row - 1);
    }
}
