using Constant;
using UnityEngine;

/// <summary>
/// An item in a cell, and the player's taps and drags on it
/// </summary>
public class MergeItem : MonoBehaviour
{
    public MergeItemData mergeItemData;

    private UISprite picIcon;
    private bool isBox;
    private bool isGolden;
    private bool isRunState;
    private bool isDrag;

    private void Awake()
    {
        picIcon = transform.Find("picIcon").GetComponent<UISprite>();
    }

    /// <summary>
    /// Still in its egg, shown as a box until tapped
    /// </summary>
    public bool IsBox
    {
        get => isBox;
        set
        {
            isBox = value;
            picIcon.spriteName = !value ? mergeItemData.Data.cellIconName : isGolden ? "UI_Box_Golden" : "UI_Box";
        }
    }

    /// <summary>
    /// On the runway, shown dimmed
    /// </summary>
    public bool IsRunState
    {
        get => isRunState;
        set
        {
            isRunState = value;
            picIcon.alpha = value ? 0.5f : 1f;
        }
    }

    public CellItem GetCellItem => GetComponentInParent<CellItem>();

    public void RefreshItem(MergeItemData data, bool isBox, bool isBuy, bool isGolden)
    {
        mergeItemData = data;
        this.isGolden = isGolden;
        IsBox = isBox;
        IsRunState = false;
    }

    #region 输入

    /// <summary>
    /// A tap opens the box, or calls the item back from the runway
    /// </summary>
    private void OnClick()
    {
        if (IsBox)
        {
            IsBox = false;
        }
        else if (IsRunState)
        {
            IsRunState = false;
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnRunwayRemoveItem, this);
        }
    }

    private void OnDragStart()
    {
        isDrag = !IsBox && !IsRunState;
        if (isDrag)
        {
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnDragItemStart, this);
        }
    }

    /// <summary>
    /// Acts on what the drag ended on: a cell, the delete icon or the runway
    /// </summary>
    private void OnDragEnd()
    {
        if (!isDrag)
        {
            return;
        }

        isDrag = false;
        EventDispatcher.Instance.InvokeTrigger(EventNameList.OnDragItemEnd, this);
        var target = UICamera.hoveredObject;
        var cellItem = target == null ? null : target.GetComponentInParent<CellItem>();
        if (cellItem != null && cellItem != GetCellItem)
        {
            OnDropCell(cellItem);
        }
        else if (target != null && target.name == "picDelete")
        {
            Destroy(gameObject);
            EventDispatcher.Instance.InvokeTrigger(EventNameList.DeleteMergeItem, this);
        }
        else if (target != null && target.name == "Enter")
        {
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnRunwayAddItem, this);
        }
    }

    /// <summary>
    /// Moves into an empty unlocked cell, or merges with an idle item of the same level
    /// </summary>
    private void OnDropCell(CellItem cellItem)
    {
        var item = cellItem.GetItem;
        if (item == null)
        {
            if (!cellItem.IsLock)
            {
                transform.parent = cellItem.transform;
                transform.localPosition = Vector3.zero;
            }

            return;
        }

        var data = ModuleManager.GetMergeItemModule().GetDataByLevel(mergeItemData.Data.level + 1);
        if (data == null || item.IsBox || item.IsRunState || item.mergeItemData.Data.level != mergeItemData.Data.level)
        {
            return;
        }

        Destroy(item.gameObject);
        Destroy(gameObject);
        var newItem = Instantiate(ResourceManager.Load<MergeItem>("Prefab/Game/UI/UIItem/MergeItem"));
        newItem.transform.parent = cellItem.transform;
        newItem.transform.localPosition = Vector3.zero;
        newItem.transform.localScale = Vector3.one;
        newItem.RefreshItem(data, false, false, false);
        var player = SingletonSelf<PlayerInfo>.GetSingleton();
        if (data.Data.level > player.UnLockMaxItemLevel)
        {
            player.UnLockMaxItemLevel = data.Data.level;
            SingletonSelf<ViewManager>.GetSingleton().OpenView<UnLockNewMergeView>("UnLockNewMergeView");
        }

        // Raised once the new-item screen shows, so that a level-up from the merge's exp waits for it
        EventDispatcher.Instance.InvokeTrigger(EventNameList.OnItemMerge, newItem);
    }

    #endregion
}
