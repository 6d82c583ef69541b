using LocalModels.Bean;

/// <summary>
/// An item level and the values derived from it
/// </summary>
public class MergeItemData
{
    public MergeItemData(MergeItemBean data)
    {
        Data = data;
    }

    public MergeItemBean Data { get; }

    public double GoldSecond => Data.goldSecond;

    /// <summary>
    /// Gold for selling the item
    /// </summary>
    public double DeleteItemValue => Data.sellGold;

    public int MergetExp => Data.mergeExp;

    public int GetGiftMinLevel => Data.giftMinLevel;

    public int GetGiftMaxLevel => Data.giftMaxLevel;

    public int GetGoldenDragonDataMinLevel => Data.goldenDragonMinLevel;

    public int GetGoldenDragonDataMaxLevel => Data.goldenDragonMaxLevel;
}
