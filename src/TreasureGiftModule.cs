using System.Collections.Generic;
using System.Linq;
using LocalModels.Bean;

public class TreasureGiftModule
{
    private readonly List<GoldenDragonEggGiftData> listGoldenDragonData =
        ModuleManager.LoadTable<GoldenDragonEggGiftBean>("GoldenDragonEggGift")
            .ConvertAll(item => new GoldenDragonEggGiftData(item));

    /// <summary>
    /// The golden egg weight row at that position, counted from 1, or null
    /// </summary>
    public GoldenDragonEggGiftData GetGoldenDragonDataByLevel(int row)
    {
        return listGoldenDragonData.ElementAtOrDefault(row - 1);
    }
}
