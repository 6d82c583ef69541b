/*
 * Loads the BoostsShop table once per module and finds a row by id, or null when no row matches.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class BoostsShopModule
{
    private readonly List<BoostsShopBean> listData = ModuleManager.LoadTable<BoostsShopBean>("BoostsShop");

    public BoostsShopBean GetDataByID(int id)
    {
        return listData.Find(item => item.id == id);
    }
}
