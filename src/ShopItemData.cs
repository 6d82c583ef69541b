using System;
using Constant;
using EnumType;
using LocalModels.Bean;

/// <summary>
/// A shop row and how often it was bought (saved)
/// </summary>
public class ShopItemData
{
    public ShopItemData(ShopBean data)
    {
        Data = data;
    }

    public ShopBean Data { get; }

    public int BuyCount
    {
        get => PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Shop_BuyCount + Data.id, 0);
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Shop_BuyCount + Data.id, value);
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnShopItemPriceChange, this);
        }
    }

    /// <summary>
    /// price × growth^BuyCount, rounded to whole gold
    /// </summary>
    public double Price(ShopUnLockType type)
    {
        return Math.Round(Data.price * Math.Pow(Data.growth, BuyCount), MidpointRounding.AwayFromZero);
    }
}
