/*
 * Wraps each row of Config/Shop in a ShopItemData once, and finds one by id or returns null.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class ShopModule
{
    private readonly List<ShopItemData> listData =
        ModuleManager.LoadTable<ShopBean>("Shop").ConvertAll(item => new ShopItemData(item));

    public ShopItemData GetDataByID(int id)
    {
        return listData.Find(item => item.Data.id == id);
    }
}
