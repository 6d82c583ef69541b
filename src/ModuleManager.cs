/*
 * Hands out one data module of each kind, built on the first Get call and kept in a static field
 * for the rest of the run. MergeItemModule, ShopModule and QuestsModule fill their lists through
 * LoadTable as they are built, so each table is parsed only when its module is first asked for.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// The data modules, each made once and loading its table from Resources/Config
/// </summary>
public static class ModuleManager
{
    /// <summary>
    /// IncludeFields is needed because the bean classes hold public fields, not properties; without
    /// it every row would deserialize with default values. The enum converter lets enum fields such
    /// as QuestsBean.type be written by name.
    /// </summary>
    private static readonly JsonSerializerOptions tableOptions = new JsonSerializerOptions
    {
        IncludeFields = true,
        Converters = {new JsonStringEnumConverter()}
    };

    /// <summary>
    /// Null until the first matching Get call; nothing here resets it.
    /// </summary>
    private static MergeItemModule mergeItemModule;
    private static ShopModule shopModule;
    private static DownGiftModule downGiftModule;
    private static TreasureGiftModule treasureGiftModule;
    private static BoostsShopModule boostsShopModule;
    private static AdditionPropModule additionPropModule;
    private static QuestsModule questsModule;

    public static MergeItemModule GetMergeItemModule()
    {
        // Later calls return this same instance and the rows it already loaded.
        return mergeItemModule ?? (mergeItemModule = new MergeItemModule());
    }

    public static ShopModule GetShopModule()
    {
        return shopModule ?? (shopModule = new ShopModule());
    }

    public static DownGiftModule GetDownGiftModule()
    {
        return downGiftModule ?? (downGiftModule = new DownGiftModule());
    }

    public static TreasureGiftModule GetTreasureGiftModule()
    {
        return treasureGiftModule ?? (treasureGiftModule = new TreasureGiftModule());
    }

    public static BoostsShopModule GetBoostsShopModule()
    {
        return boostsShopModule ?? (boostsShopModule = new BoostsShopModule());
    }

    public static AdditionPropModule GetAdditionPropModule()
    {
        return additionPropModule ?? (additionPropModule = new AdditionPropModule());
    }

    public static QuestsModule GetQuestsModule()
    {
        return questsModule ?? (questsModule = new QuestsModule());
    }

    /// <summary>
    /// The rows of Resources/Config/{name}.json
    /// </summary>
    public static List<T> LoadTable<T>(string name)
    {
        // Keys must match the bean field names, case included, since no case-insensitive option is
        // set. If the asset is missing, Load returns null and reading text throws.
        return JsonSerializer.Deserialize<List<T>>(ResourceManager.Load<TextAsset>("Config/" + name).text, tableOptions);
    }
}
