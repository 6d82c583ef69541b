using System.Collections;
using Constant;
using UnityEngine;

/// <summary>
/// An item running on the runway: each lap earns gold
/// </summary>
public class MergeRunItem : MonoBehaviour
{
    public MergeItemData mData;

    private UISprite picIcon;
    private bool isDoubleSpeed;
    private bool isBack;
    private float runTime;

    private void Awake()
    {
        picIcon = transform.Find("picIcon").GetComponent<UISprite>();
    }

    public void SetData(MergeItemData data)
    {
        mData = data;
        picIcon.spriteName = data.Data.cellIconName;
    }

    /// <summary>
    /// Double speed halves the lap time
    /// </summary>
    public void RefreshDoubleSpeedTime(bool isDouble)
    {
        isDoubleSpeed = isDouble;
    }

    /// <summary>
    /// A lap takes Data.speed seconds and pays GoldSecond × speed × the earning multiplier:
    /// EarningAddition, plus 5 while five-fold earnings run.
    /// </summary>
    private void Update()
    {
        if (isBack)
        {
            return;
        }

        runTime += Time.deltaTime;
        var lapTime = isDoubleSpeed ? mData.Data.speed * 0.5f : mData.Data.speed;
        if (runTime < lapTime)
        {
            return;
        }

        runTime -= lapTime;
        var player = SingletonSelf<PlayerInfo>.GetSingleton();
        var multiple = player.EarningAddition + (player.FiveEarningTime > 0 ? 5f : 0f);
        var gold = mData.GoldSecond * mData.Data.speed * multiple;
        player.Gold += gold;
        player.TotalEarnings += gold;
        EventDispatcher.Instance.InvokeTrigger(EventNameList.OnRunwayAddGoldPrompt, gold);
    }

    /// <summary>
    /// Flies back to the item's cell at pos, then leaves the runway
    /// </summary>
    public void OnBack(Vector3 pos)
    {
        isBack = true;
        var tweenPosition = GetComponent<TweenPosition>();
        tweenPosition.from = transform.localPosition;
        tweenPosition.to = pos - transform.parent.position;
        tweenPosition.duration = 0.5f;
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();
        StartCoroutine(YieldBack(tweenPosition.duration));
    }

    private IEnumerator YieldBack(float time)
    {
        yield return new WaitForSeconds(time);
        SingletonSelf<ViewManager>.GetSingleton().GetView<MainView>("MainView").OnDeleteRunwayItem(gameObject);
    }
}
