/*
 * Runs the main game screen. It has a 15-cell grid of merge items, a runway whose items earn gold
 * per second, the player's stats, and buttons that open other views. Game state arrives through
 * EventDispatcher events, which OnRegisterEvent subscribes and OnCancelEvent removes; the handlers
 * update labels, create, move or delete items, and usually end with SaveCellData. SaveCellData
 * writes the grid to PlayerPrefs as a semicolon-separated string, and ReadCellData rebuilds the
 * grid from it at start-up. The order matters at start: InitView binds nodes, YildInit builds the
 * cells and restores items one frame later, then YieldOnOpen refreshes labels, runs the tutorial
 * and pays offline and turntable rewards. A GameTimer event refreshes earnings, bonus timers and
 * the discount popup, and a NoTouchEvent drives CheckGudie, which chooses a hint for the animated
 * finger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Constant;
using EnumType;
using LocalModels.Bean;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 主界面
/// </summary>
public class MainView : ViewBase
{
    /// <summary>
    /// IdleFuncBuyDragonShop sets this to true when it opens the bonus gold view, and that view's
    /// close callback sets it back to false. While it is true, IsCanGudie returns false, so no
    /// finger hint can appear over the bonus view.
    /// </summary>
    private bool isInRewardGold = false;

    private UIButton btnShop;                       //商店    
    private UIButton btnDoubleSpeed;                //双倍速度
    private UIButton btnQuickBuy;                   //快速购买
    private UIButton btnSpin;                       //转盘
    private UISprite picNewIcon;
    private UIButton btnCareer;                     //职业
    private UIButton btnTask;
    private UILabel lblGold;                        //金币
    private UILabel lblDiamonds;                    //钻石
    private UILabel lblName;                        //玩家名字
    private UILabel lblLevel;                       //玩家等级
    private Transform GroupRunway;                  //传送带
    private Transform runwayEnd;                    //运行带终点
    private UILabel lblGoldSecond;                  //秒金币
    private CellGrid GroupCell;                     //单元框
    private UILabel lblRunwayCount;                 //运行带数量
    private UISprite sliderExp;                     //经验进度条
    private UISprite picDelete;                     //删除图标
    private Transform runwayParent;                 //运行带物品的父节点
    private Transform runwayGrid;                   //运行带的条数图标
    private GameObject groupTweenDoubleSpeedDragon; //双倍速动画
    private GameObject groupTweenDoubleSpeed;       //双倍速动画
    private GameObject groupGold;                   //主界面的金币图标
    public GameObject effectGoldRain;              //gold下雨
    private GameObject objVideoReward;
    private UISprite picFinger;                     //UI爪子
    public UIPanel effectPanel;                     //需要加层级的特效
    private GameObject groupTreasure;                      //宝箱
    private GameObject groupTreasureGroup1;                //宝箱
    private GameObject groupTreasureGroup2;                      //宝箱
    private UIButton btnTreasure;                          //宝箱
    private GameObject groupTweenFiveEarning;       //双倍 or 奖励收益动画 
    private GameObject groupTweenFiveEarningItem;       //双倍 or 奖励收益动画 
    private GameObject groupTweenGoldenDragonEgg;   //金色巨龙egg
    private GameObject groupTweenGoldenDragonEggItem;   //金色巨龙egg
    //等级奖励相关
    private GameObject groupLevelUpReward;          //等级奖励
    /// <summary>
    /// Both slots are filled in InitView from RewardItem1 and RewardItem2. SetLevelUpRewardItem
    /// always reads indexes 0 and 1, so the array must keep exactly these two entries.
    /// </summary>
    private LevelUpRewardItem[] rewardItemArray = new LevelUpRewardItem[2];           //奖励的item数组
    /// <summary>
    /// These are captured once in InitView. Each reward tween then starts from the item's original
    /// position, even though an earlier tween left the item somewhere else.
    /// </summary>
    private Vector3[] rewardItemStartPosArray = new Vector3[2];                       //奖励的item数组的开始位置
    private AddCurrencyTween offLineGoldTween;      //添加金币动画
    //解锁功能
    public List<CellItem> listCellItem = new List<CellItem>();  //所有cellItem

    /// <summary>
    /// InitView fills this list from picRunWay10 down to picRunWay1, so index 0 is picRunWay10. The
    /// code looks icons up by RunwayCount - 1 and loops up to RunwayCount, so RunwayCount must stay
    /// between 1 and 10 for those lookups to work.
    /// </summary>
    private List<UISprite> listRunwayIcon = new List<UISprite>();               //运行带条数图标 

    /// <summary>
    /// Holds one entry per item currently on the runway. Its Count is checked against RunwayCount
    /// as the capacity, its GoldSecond values are summed in RefreshGoldSecond, and it decides which
    /// runway icons show as filled.
    /// </summary>
    private List<MergeRunItem> listMergeRunItem = new List<MergeRunItem>(); //所有运行带物品

    private GameObject groupFunctionUnLock;         //解锁功能组
    private UISprite picFunctionUnLockIcon;         //解锁功能icon
    private UIButton[] btnScenes;                   //场景按钮

    #region 
    private UIButton btnAddDiamon;                  //加钻石快捷按钮
    private TweenPosition twnBird;                  //鸟动画
    #endregion
    #region Scene
    private UISprite picMainBg;
    private UITexture picMainRunBg;
    #endregion
    #region EarningTab
    private UIButton btnSetting;
    private UIButton btnRank;
    private GameObject groupEarningTab;
    private GameObject groupSpeedTab;
    private UILabel lblSpeedValue;         //速度
    private UILabel lblEarningVlaue;         //收益
    #endregion
    #region DiscountPopup
    private GameObject groupDiscountPopup;
    private UIButton btnDiscountPopup;
    private UILabel lblDiscountPopupTime;
    #endregion
    private GameObject objSpinFree;
    private UIButton btnUnlockCell;                //解锁单元框
    /// <summary>
    /// OnRefreshCellInfo sets this when a cell unlocks and keeps that cell locked until YieldUnLock
    /// clears both the lock and this field. RefreshLevelUpRewardItem flies the CellUnLock reward
    /// toward this cell, so the field must be set before such a reward is shown.
    /// </summary>
    private CellItem newUnLockCell;                   //新解锁的单元格
    #region
    /// <summary>
    /// 打开玩家升级界面的方法
    /// </summary>
    public Action<int> openLevelUpViewEvent;
    /// <summary>
    /// RefreshQuickBuyItem caches the shop entry behind the quick buy button here. The field is
    /// null before the first refresh, so the click handler and the price-change handler both check
    /// for null first.
    /// </summary>
    private ShopItemData quickBuyShopData;
    #endregion

    #region 指示箭头
    /// <summary>
    /// Finger hints are allowed only when the offline reward view and the reward view are both
    /// closed, no bonus gold is pending, and no tutorial step is active (NowGuideID is 0).
    /// </summary>
    private bool IsCanGudie()
    {
        return !OffLineRewardView.isOpen && !RewardView.isOpen && !isInRewardGold && GameManager.Instance.guideView.NowGuideID == 0;
    }

    /// <summary>
    /// Any OnChangeFingerState event simply hides the finger, whatever its argument.
    /// </summary>
    private void OnChangeFingerState(object obj)
    {
        SetPicFingerState(false);
    }

    /// <summary>
    /// True when the scene offset from GameManager is nonzero and at most 60. IdleFuncScene uses
    /// this to decide whether to point at the scene button instead of choosing another hint.
    /// </summary>
    private bool IsChangeSceneSecs()
    {
        var offsetLevealScene = GameManager.OffsetLevealScene();
        return offsetLevealScene != 0 && offsetLevealScene <= 60;
    }

    /// <summary>
    /// A spin hint counts as free only when a turntable count remains and the Spin function is
    /// unlocked. Otherwise IdleFuncTurnTable points the finger at its fallback position.
    /// </summary>
    private bool IsHasFreeTimeForTurntable()
    {
        return SingletonSelf<PlayerInfo>.GetSingleton().TurntableCount > 0 &&
               GameManager.Instance.GetFunctionUnLock(Function.Spin).isUnLock;
    }


    /// <summary>
    /// True when the guide reward time is nonzero and no greater than RewardGoldCD. While this
    /// holds, CheckGudie never calls IdleFuncBuyDragonShop, so the bonus gold view cannot reopen
    /// during that window.
    /// </summary>
    private bool IsInRewardGoldCDTime()
    {
        var gudieRewardTime = GameManager.GetGudieRewardTime();
        return gudieRewardTime != 0 && gudieRewardTime <= GameConfigSelf.RewardGoldCD;
    }

    /// <summary>
    /// The affordable item is found through a chain. The data for UnLockMaxItemLevel gives
    /// unlockLevelByGold; the item at that level gives an id; that id gives the shop entry, whose
    /// gold price is compared with current gold. The check also passes when isVideoReward is set,
    /// whatever the gold is.
    /// </summary>
    private bool IsCanBuyMaxDragonInShop()
    {
        var unLockLevel =
            ModuleManager.GetMergeItemModule().GetDataByLevel(SingletonSelf<PlayerInfo>.GetSingleton()
                .UnLockMaxItemLevel).Data.unlockLevelByGold;
        var dataByLevel = ModuleManager.GetMergeItemModule().GetDataByLevel(unLockLevel);
        var dataByID = ModuleManager.GetShopModule().GetDataByID(dataByLevel.Data.id);
        return SingletonSelf<PlayerInfo>.GetSingleton().Gold >= dataByID.Price(ShopUnLockType.Gold) || GameManager.Instance.isVideoReward;
    }

    /// <summary>
    /// Checks the item nine levels below the highest unlocked level, with a floor of level 1. For
    /// example, UnLockMaxItemLevel 15 checks level 6, and 7 gives -2, which is raised to 1. The
    /// gold price of that item's shop entry decides the result.
    /// </summary>
    private bool IsCanBuyDragon()
    {
        var unLockMaxItemLevel = SingletonSelf<PlayerInfo>.GetSingleton().UnLockMaxItemLevel;
        var checkLevel = unLockMaxItemLevel - 9;
        if (checkLevel < 1)
        {
            checkLevel = 1;
        }

        var dataByLevel = ModuleManager.GetMergeItemModule().GetDataByLevel(checkLevel);
        var dataByID = ModuleManager.GetShopModule().GetDataByID(dataByLevel.Data.id);
        return SingletonSelf<PlayerInfo>.GetSingleton().Gold >= dataByID.Price(ShopUnLockType.Gold);
    }

    /// <summary>
    /// Counts cells that hold an item which is neither a box nor on the runway. IdleFuncIdleDragon
    /// needs at least two such items before it points at one.
    /// </summary>
    private int GetIdleDragon()
    {
        return GetNormalMergeItem().Count;
    }

    private int GetEmptyNum()
    {
        return GetNullCellItem().Count;
    }

    private int GetMaxDragonLevel()
    {
        return SingletonSelf<PlayerInfo>.GetSingleton().UnLockMaxItemLevel;
    }

    /// <summary>
    /// The value comes from NoTouchEvent. Values up to 3 hide the finger, and a finger that is
    /// already visible is left alone. Otherwise the highest unlocked level chooses the hint: 5 or
    /// below uses free cells; 6 to 7 uses the shop or turntable hint after 5; 8 and above uses the
    /// shop hint at once, or, after 5 during the reward cooldown, a random choice of three hints.
    /// isOpen ends up false on any branch that shows nothing.
    /// </summary>
    public void CheckGudie(float value)
    {
        if (!IsCanGudie())
        {
            return;
        }

        if (value <= 3.0)
        {
            picFinger.gameObject.SetActive(false);
            return;
        }

        if (picFinger.gameObject.activeSelf)
        {
            return;
        }

        var maxDragonLevel = GetMaxDragonLevel();
        var isOpen = true;
        if (maxDragonLevel <= 5)
        {
            // This test always passes, because values up to 3.0 already returned above. Any value
            // reaching here therefore goes to IdleFuncEmptyNum.
            if (value >= 3.0)
            {
                IdleFuncEmptyNum();
            }
            else
            {
                isOpen = false;
            }
        }
        else if (maxDragonLevel >= 6 && maxDragonLevel < 8)
        {
            if (!IsInRewardGoldCDTime())
            {
                if (value >= 5.0)
                {
                    // IdleFuncBuyDragonShop returns false when it opens the bonus gold view
                    // instead of pointing. That keeps the finger hidden at the final SetActive.
                    isOpen = IdleFuncBuyDragonShop();
                }
                else
                {
                    isOpen = false;
                }
            }
            else if (value >= 5.0)
            {
                IdleFuncTurnTable();
            }
            else
            {
                isOpen = false;
            }
        }
        else if (!IsInRewardGoldCDTime())
        {
            // At level 8 and above outside the cooldown, the shop hint does not wait for the 5.0
            // threshold. Any value above 3.0 reaches it.
            isOpen = IdleFuncBuyDragonShop();
        }
        else if (value >= 5.0)
        {
            var actionList = new List<Action>
            {
                IdleFuncScene,
                IdleFuncIdleDragon,
                IdleFuncTurnTable
            };
            // Random.Range with int arguments excludes the maximum, so this picks index 0, 1 or 2
            // with equal chance. IdleFuncScene may then pick again between the other two hints.
            var index = Random.Range(0, actionList.Count);
            actionList[index]();
        }
        else
        {
            isOpen = false;
        }

        // PlayGudieAnim has already activated the finger, so this line only changes anything when
        // a branch set isOpen to false.
        picFinger.gameObject.SetActive(isOpen);
    }

    /// <summary>
    /// With a free spin, the finger tweens between one fixed pair of local points. Without one, it
    /// uses the same fallback pair as IdleFuncBuyDragonQuick and IdleFuncIdleDragon.
    /// </summary>
    private void IdleFuncTurnTable()
    {
        if (IsHasFreeTimeForTurntable())
        {
            PlayGudieAnim(new Vector3(-273f, -560f, 0.0f), new Vector3(-307f, -560f, 0.0f));
        }
        else
        {
            PlayGudieAnim(new Vector3(-140f, -446f, 0.0f), new Vector3(-170f, -400f, 0.0f));
        }
    }

    /// <summary>
    /// Points at the scene button when a scene change is within 60 seconds. Otherwise it picks the
    /// idle-item hint or the turntable hint at random; these are two entries, so each has an equal
    /// chance.
    /// </summary>
    private void IdleFuncScene()
    {
        if (IsChangeSceneSecs())
        {
            PlayGudieAnim(new Vector3(200f, -570f, 0.0f), new Vector3(250f, -570f, 0.0f));
        }
        else
        {
            var actionList = new List<Action>
            {
                IdleFuncIdleDragon,
                IdleFuncTurnTable
            };
            var index = Random.Range(0, actionList.Count);
            actionList[index]();
        }
    }

    /// <summary>
    /// Two or more free unlocked cells lead to the quick buy hint. Fewer lead to the idle-item
    /// hint.
    /// </summary>
    private void IdleFuncEmptyNum()
    {
        var count = GetEmptyNum();
        if (count >= 2)
        {
            IdleFuncBuyDragonQuick();
        }
        else
        {
            IdleFuncIdleDragon();
        }
    }

    /// <summary>
    /// Uses the quick buy position when the item checked by IsCanBuyDragon is affordable. Otherwise
    /// it falls back to the shared turntable position.
    /// </summary>
    private void IdleFuncBuyDragonQuick()
    {
        if (IsCanBuyDragon())
        {
            PlayGudieAnim(new Vector3(-22f, -452f, 0.0f), new Vector3(-22f, -400f, 0.0f));
        }
        else
        {
            PlayGudieAnim(new Vector3(-140f, -446f, 0.0f), new Vector3(-170f, -400f, 0.0f));
        }
    }

    /// <summary>
    /// With two or more idle items, the finger moves from the highest-level idle item's cell to the
    /// runway "Enter" node. GetMaxLevelItem reads element 0, so this count check also keeps that
    /// list from being empty.
    /// </summary>
    private void IdleFuncIdleDragon()
    {
        var idleDragon = GetIdleDragon();
        if (idleDragon >= 2)
        {
            var maxLevelItem = GetMaxLevelItem();
            PlayGudieAnim(maxLevelItem.transform.parent.localPosition, transform.Find("GroupRunway/Enter").localPosition);
        }
        else
        {
            PlayGudieAnim(new Vector3(-140f, -446f, 0.0f), new Vector3(-170f, -400f, 0.0f));
        }
    }

    /// <summary>
    /// 检查商店 购买龙提示
    /// </summary>
    /// <returns></returns>
    private bool IdleFuncBuyDragonShop()
    {
        // If the shop item is affordable, the finger points at the shop and the method returns
        // true. If not, it records the guide reward and opens the offline reward view titled
        // "LUCKY BONUS". That view pays RewardGoldGudieSec seconds' worth of the top level's
        // GoldSecond; for example, 30 seconds at 200 per second gives 6000.
        if (IsCanBuyMaxDragonInShop())
        {
            PlayGudieAnim(new Vector3(186f, -448f, 0.0f), new Vector3(140f, -400f, 0.0f));
            return true;
        }

        GameManager.GetGudieReward();
        // This is set before the view opens and cleared by the view's callback. It keeps
        // IsCanGudie false the whole time the bonus view is showing.
        isInRewardGold = true;
        var maxDragonLevel = GetMaxDragonLevel();
        var dataByLevel = ModuleManager.GetMergeItemModule().GetDataByLevel(maxDragonLevel);
        var rewardGold = GameConfigSelf.RewardGoldGudieSec * dataByLevel.GoldSecond;
        var offLineRewardView = SingletonSelf<ViewManager>.GetSingleton()
            .OpenView<OffLineRewardView>("OffLineRewardView");
        offLineRewardView.InitMenu(rewardGold, () => isInRewardGold = false, "LUCKY BONUS");
        SetPicFingerState(false);
        return false;
    }

    /// <summary>
    /// Does nothing while the finger is visible, so a running hint is never retargeted. Otherwise
    /// it activates the finger, resets its TweenPosition, sets both endpoints and plays it forward.
    /// </summary>
    private void PlayGudieAnim(Vector3 from, Vector3 to)
    {
        if (picFinger.gameObject.activeSelf)
        {
            return;
        }

        picFinger.gameObject.SetActive(true);
        picFinger.GetComponent<TweenPosition>().ResetToBeginning();
        picFinger.GetComponent<TweenPosition>().from = from;
        picFinger.GetComponent<TweenPosition>().to = to;
        picFinger.GetComponent<TweenPosition>().PlayForward();
    }

    private void SetPicFingerState(bool state)
    {
        picFinger.gameObject.SetActive(state);
    }

    #endregion

    #region 初始化

    protected override void Awake()
    {
        base.Awake();
        IsMutex = false;
    }

    // 初始化
    protected override void InitView()
    {
        base.InitView();

        // Every node is found by a fixed path under this view. If a path is missing from the
        // prefab, Find returns null and the GetComponent or gameObject call that follows throws.
        btnSetting = transform.Find("GroupPlayerInfo/picLevelBg/btnSetting").GetComponent<UIButton>();
        btnShop = transform.Find("GroupBottom/BtnShop").GetComponent<UIButton>();
        btnTask = transform.Find("GroupBottom/BtnTask").GetComponent<UIButton>();
        btnQuickBuy = transform.Find("GroupBottom/BtnQuickBuy").GetComponent<UIButton>();
        btnDoubleSpeed = transform.Find("GroupBottom/BtnDoubleSpeed").GetComponent<UIButton>();
        btnSpin = transform.Find("btnSpin").GetComponent<UIButton>();
        picNewIcon = transform.Find("GroupBottom/BtnTask/picNewIcon").GetComponent<UISprite>();
        btnCareer = transform.Find("GroupPlayerInfo/picLevelBg").GetComponent<UIButton>();
        lblGold = transform.Find("GroupPlayerInfo/Group_Gold/lblGoldValue").GetComponent<UILabel>();
        groupGold = transform.Find("GroupPlayerInfo/Group_Gold").gameObject;
        lblDiamonds = transform.Find("GroupPlayerInfo/lblDiamondsValue").GetComponent<UILabel>();
        lblName = transform.Find("GroupPlayerInfo/lblName").GetComponent<UILabel>();
        lblLevel = transform.Find("GroupPlayerInfo/picLevelBg/lblLevelValue").GetComponent<UILabel>();
        lblGoldSecond = transform.Find("GroupPlayerInfo/Group_Gold/lblGoldSecond").GetComponent<UILabel>();
        GroupCell = transform.Find("GroupCell").GetComponent<CellGrid>();
        lblRunwayCount = transform.Find("GroupRunway/lblRunwayCount").GetComponent<UILabel>();
        runwayGrid = transform.Find("GroupRunway/Grid");
        // The loop runs from 10 down to 1, so listRunwayIcon[0] is picRunWay10 and
        // listRunwayIcon[9] is picRunWay1. Code that indexes by RunwayCount - 1 depends on this
        // order.
        for (var index = 10; index >= 1; --index)
        {
            var runwayIcon = runwayGrid.Find($"picRunWay{index}").GetComponent<UISprite>();
            listRunwayIcon.Add(runwayIcon);
        }

        sliderExp = transform.Find("GroupPlayerInfo/sliderExp/picSliderFg").GetComponent<UISprite>();
        picDelete = transform.Find("GroupBottom/picDelete").GetComponent<UISprite>();
        runwayParent = transform.Find("GroupRunway/runwayParent");
        GroupRunway = transform.Find("GroupRunway");
        runwayEnd = transform.Find("GroupRunway/End");
        //动画
        groupTweenDoubleSpeedDragon = transform.Find("GroupDoubleSpeedAni/GroupDragon").gameObject;
        groupTweenDoubleSpeed = transform.Find("GroupDoubleSpeedAni").gameObject;
        groupTweenFiveEarning = transform.Find("GroupFiveEarningAni").gameObject;
        groupTweenFiveEarningItem = transform.Find("GroupFiveEarningAni/GroupDragon").gameObject;
        groupTweenGoldenDragonEgg = transform.Find("GroupGoldenDragonEggAni").gameObject;
        groupTweenGoldenDragonEggItem = transform.Find("GroupGoldenDragonEggAni/GroupDragon").gameObject;
        effectGoldRain = transform.Find("GroupEffect/Effect_GoldRain").gameObject;
        objVideoReward = transform.Find("GroupBottom/BtnShop/title/GameObject/picVideo").gameObject;
        //UI爪子
        picFinger = transform.Find("GroupFinger/picFinger").GetComponent<UISprite>();
        //新的ui面板 用来设置层级
        effectPanel = transform.Find("EffectPanel").GetComponent<UIPanel>();

        groupTreasure = transform.Find("GroupTreasure").gameObject;
        groupTreasureGroup1 = transform.Find("GroupTreasure/Group_Box_Move/Group_Box_Part/Group1").gameObject;
        groupTreasureGroup2 = transform.Find("GroupTreasure/Group_Box_Move/Group_Box_Part/Group2").gameObject;
        btnTreasure = transform.Find("GroupTreasure/Group_Box_Move/Group_Box_Part").GetComponent<UIButton>();
        //等级奖励
        groupLevelUpReward = transform.Find("GroupLevelUpReward").gameObject;
        // Each reward item's local position is read right after the item is found, before any
        // tween has moved it. That gives RefreshLevelUpRewardItem a fixed start point.
        rewardItemArray[0] = transform.Find("GroupLevelUpReward/RewardItem1").GetComponent<LevelUpRewardItem>();
        rewardItemStartPosArray[0] = rewardItemArray[0].transform.localPosition;
        rewardItemArray[1] = transform.Find("GroupLevelUpReward/RewardItem2").GetComponent<LevelUpRewardItem>();
        rewardItemStartPosArray[1] = rewardItemArray[1].transform.localPosition;
        //添加金币动画
        offLineGoldTween = transform.Find("GroupEffect/AddCurrencyTween").GetComponent<AddCurrencyTween>();
        //解锁功能
        groupFunctionUnLock = transform.Find("GroupFunctionUnLock").gameObject;
        picFunctionUnLockIcon = transform.Find("GroupFunctionUnLock/picIcon").GetComponent<UISprite>();
        btnAddDiamon = transform.Find("GroupPlayerInfo/piclDiamondBg/btnAddDiamon").GetComponent<UIButton>();
        twnBird = transform.Find("GroupBird").GetComponent<TweenPosition>();

        btnAddDiamon.gameObject.SetActive(true);
        // Two scene buttons are created and all start hidden. CheckSceneBtn, called from OnOpen,
        // shows the ones for unlocked scenes other than the current one.
        btnScenes = new UIButton[2];
        for (var i = 0; i < btnScenes.Length; i++)
        {
            btnScenes[i] = transform.Find("Anchor_BottomRight/BtnScene" + (i + 1)).GetComponent<UIButton>();
            btnScenes[i].gameObject.SetActive(false);
        }

        picMainBg = transform.Find("GroupBackGround/picMainBg").GetComponent<UISprite>();
        picMainRunBg = transform.Find("GroupRunway/picMainRunBg").GetComponent<UITexture>();
        btnRank = transform.Find("GroupBottom/BtnRank").GetComponent<UIButton>();

        groupSpeedTab = transform.Find("GroupEarningTab/GroupSpeed").gameObject;
        groupEarningTab = transform.Find("GroupEarningTab/GroupEarning").gameObject;
        lblSpeedValue = transform.Find("GroupEarningTab/GroupSpeed/lblSpeedValue").GetComponent<UILabel>();
        lblEarningVlaue = transform.Find("GroupEarningTab/GroupEarning/lblEarningValue").GetComponent<UILabel>();

        groupDiscountPopup = transform.Find("GroupDiscountPopup").gameObject;
        lblDiscountPopupTime = transform.Find("GroupDiscountPopup/GroupDiscountPopup/lblTime").GetComponent<UILabel>();
        btnDiscountPopup = transform.Find("GroupDiscountPopup/GroupDiscountPopup/btnDiscountPopup").GetComponent<UIButton>();
        objSpinFree = transform.Find("btnSpin/title").gameObject;

        btnUnlockCell = transform.Find("GroupCell/btnUnlockCell").GetComponent<UIButton>();
        // The unlock-cell button shows only while UnlockCellCount is below 3. OnCellCountChange
        // re-applies the same rule after each unlock.
        btnUnlockCell.gameObject.SetActive(SingletonSelf<PlayerInfo>.GetSingleton().UnlockCellCount < 3);

        // Item restoration is run as a coroutine so that it can wait a frame after the cells are
        // created.
        StartCoroutine(YildInit());
    }

    private IEnumerator YildInit()
    {
        // ReadCellData writes items into listCellItem by index, so the 15 cells must exist before
        // it runs. The yield puts ReadCellData on the next frame, after the cells are created.
        OnInstantiateCell();
        yield return null;
        ReadCellData();
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    public override void OnRegisterEvent()
    {
        // Each event subscribed here needs a matching RemoveListenerTrigger in OnCancelEvent.
        // Otherwise the dispatcher keeps calling this view after it is torn down.
        base.OnRegisterEvent();

        //监听合成物品事件
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.CreateMergeItem, OnCreateMergeItem);
        //监听物品合成事件
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnItemMerge, OnItemMerge);

        //监听金币更改事件
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
        //监听经验更改事件
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnExpChange, OnExpChange);
        //监听钻石更改事件
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnDiamondsChange, OnDiamondsChange);

        //监听运行带添加物品事件
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnRunwayAddItem, OnRunwayAddItem);
        //监听运行带移除物品事件
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnRunwayRemoveItem, OnRunwayRemoveItem);
        //监听运行带增加奖励提示
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnRunwayAddGoldPrompt, OnShowAddGoldPrompt);

        //监听玩家升级
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnPlayerLevelUp, OnPlayerLevelUp);
        //监听解锁单元数
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnCellCountChange, OnCellCountChange);
        //监听解锁运行带数
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnRunwayCountChange, OnRunwayCountChange);
        //监听退出游戏
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnApplicationQuit, OnApplicationQuit_);
        //监听解锁到达
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnUnLockItemMaxLevelChange,
            OnUnLockItemMaxLevelChange);
        //监听快速购购买价格
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnShopItemPriceChange, OnShopItemPriceChange);
        //监听合成物品拖拽开始
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnDragItemStart, OnDragStart);
        //监听合成物品拖拽结束
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnDragItemEnd, OnDragEnd);
        //监听删除合成物品
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.DeleteMergeItem, OnDeleteMergeItem);
        //手指停止滑动
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.NoTouchEvent, OnFingerSlider);

        EventDispatcher.Instance.AddListenerTrigger(EventNameList.GameTimer, GameTimer);

        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnGoldTweenPlay, OnGlodGroupTween);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnFunctionUnLock, OnFunctionUnLock);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnShowQuestsNewIcon, ShowNewIcon);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnRefreshSceneBtn, RefreshSceneBtn);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnChangeFingerState, OnChangeFingerState);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnAdditionPropChange, OnAdditionPropChange);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.SpintFreeCountChange, SpintFreeCountChange);

        //点击商店按钮
        btnShop.onClick.Add(new EventDelegate(OnBtnShopClick));
        //点击任务按钮
        btnTask.onClick.Add(new EventDelegate(OnBtnTaskClick));
        //点击双倍按钮
        btnDoubleSpeed.onClick.Add(new EventDelegate(OnBtnDoubleSpeedClick));
        //点击快速购买
        btnQuickBuy.onClick.Add(new EventDelegate(OnBtnQuickBuyClick));
        //点击宝箱
        btnTreasure.onClick.Add(new EventDelegate(OnBtnTreasureClick));
        //点击转盘
        btnSpin.onClick.Add(new EventDelegate(OnBtnTurntableClick));
        //点击角色
        btnCareer.onClick.Add(new EventDelegate(OnBtnCareerClick));
        //兑换钻石
        btnAddDiamon.onClick.Add(new EventDelegate(OnClickAddDiamon));

        btnScenes[0].onClick.Add(new EventDelegate(OnClickBtnScene1));
        btnScenes[1].onClick.Add(new EventDelegate(OnClickBtnScene2));
        btnSetting.onClick.Add(new EventDelegate(OnClickSetting));
        btnRank.onClick.Add(new EventDelegate(OnBtnRankClick));
        btnDiscountPopup.onClick.Add(new EventDelegate(OnBtnDiscountPopupClick));
        btnUnlockCell.onClick.Add(new EventDelegate(OnBtnUnlockCellClick));
    }

    /// <summary>
    /// 销毁事件
    /// </summary>
    public override void OnCancelEvent()
    {
        // Mirrors OnRegisterEvent. Removing a listener needs the same method group that was added,
        // so a handler renamed in one method must be renamed in the other.
        base.OnCancelEvent();

        //监听合成物品事件
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.CreateMergeItem, OnCreateMergeItem);
        //监听物品合成事件
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnItemMerge, OnItemMerge);

        //监听金币更改事件
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
        //监听经验更改事件
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnExpChange, OnExpChange);
        //监听钻石更改事件
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnDiamondsChange, OnDiamondsChange);

        //监听运行带添加物品事件
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnRunwayAddItem, OnRunwayAddItem);
        //监听运行带移除物品事件
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnRunwayRemoveItem, OnRunwayRemoveItem);
        //监听运行带增加奖励提示
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnRunwayAddGoldPrompt, OnShowAddGoldPrompt);

        //监听玩家升级
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnPlayerLevelUp, OnPlayerLevelUp);
        //监听解锁单元数
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnCellCountChange, OnCellCountChange);
        //监听解锁运行带数
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnRunwayCountChange, OnRunwayCountChange);
        //监听退出程序
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnApplicationQuit, OnApplicationQuit_);
        //监听解锁到达
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnUnLockItemMaxLevelChange,
            OnUnLockItemMaxLevelChange);
        //监听快速购购买价格
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnShopItemPriceChange, OnShopItemPriceChange);
        //监听合成物品拖拽开始
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnDragItemStart, OnDragStart);
        //监听合成物品拖拽结束
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnDragItemEnd, OnDragEnd);
        //监听删除合成物品
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.DeleteMergeItem, OnDeleteMergeItem);

        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.NoTouchEvent, OnFingerSlider);

        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.GameTimer, GameTimer);

        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnGoldTweenPlay, OnGlodGroupTween);

        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnFunctionUnLock, OnFunctionUnLock);

        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnShowQuestsNewIcon, ShowNewIcon);

        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnRefreshSceneBtn, RefreshSceneBtn);

        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnChangeFingerState, OnChangeFingerState);

        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnAdditionPropChange, OnAdditionPropChange);
        
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.SpintFreeCountChange, SpintFreeCountChange);

        //点击商店按钮
        btnShop.onClick.Clear();
        //点击任务按钮
        btnTask.onClick.Clear();
        //点击双倍按钮
        btnDoubleSpeed.onClick.Clear();
        //点击快速购买
        btnQuickBuy.onClick.Clear();
        //点击宝箱
        btnTreasure.onClick.Clear();
        //点击转盘
        btnSpin.onClick.Clear();
        //点击角色
        btnCareer.onClick.Clear();

        btnScenes[0].onClick.Clear();
        btnScenes[1].onClick.Clear();
        btnSetting.onClick.Clear();
        btnRank.onClick.Clear();
        btnDiscountPopup.onClick.Clear();
        btnUnlockCell.onClick.Clear();
    }

    #endregion

    #region 特效

    private Coroutine treasureTweenCoroutine;

    public Action ShowFunctionUnLockTweenEvent;
    private string functionUnLockIconName;
    #endregion

    /// <summary>
    /// 打开前需要初始化的数据
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();
        // The treasure box starts with Group2 visible and Group1 hidden each time the view opens.
        groupTreasureGroup1.SetActive(false);
        groupTreasureGroup2.SetActive(true);
        // SceneID is 1-based, so scene 1 reads index 0 of both colour arrays. Each array needs at
        // least as many entries as there are scenes.
        picMainBg.color = GameConfigSelf.MainBGColors[PlayerPrefsTool.SceneID - 1];
        picMainRunBg.color = GameConfigSelf.MainRunBGColors[PlayerPrefsTool.SceneID - 1];
        // Gold rain is hidden here when the five-times earning bonus has no time left. YieldOnOpen
        // turns it back on if time remains.
        if (SingletonSelf<PlayerInfo>.GetSingleton().FiveEarningTime == 0)
        {
            effectGoldRain.SetActive(false);
        }

        CheckSceneBtn();
        StartCoroutine(YieldOnOpen());
    }

    /// <summary>
    /// Spreads the open work over several frames. The first frame checks the scene and refreshes
    /// the quick buy item, the second hides the loading object and fills the player labels, and the
    /// third handles the tutorial. The rest runs on the fourth frame.
    /// </summary>
    private IEnumerator YieldOnOpen()
    {
        GameManager.Instance.CheckSceneOpen();
        OnRefreshGameInfo();
        yield return null;
        GameManager.Instance.objLoading.SetActive(false);
        OnRefreshPlayerInfo();
        yield return null;
        ShopVideoRewardTitle(false);
        // Guide 0 having played means the tutorial was already reached. All guides are then marked
        // as played, and GuideFinish is saved once.
        if (GameManager.Instance.guideView.listGuide[0].IsPlay)
        {
            if (!PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.GuideFinish))
            {
                PlayerPrefsTool.SaveData(PlayerPrefsTool.GuideFinish, true);
            }

            bool isPayLevelReward = false;
            for (var i = 0; i < GameManager.Instance.guideView.listGuide.Count; i++)
            {
                // For guide indexes 8 and up, a guide that had not played yet while the player's
                // level equals Player_Level_Reward sets isPayLevelReward. Its diamond amount is
                // then passed to ViewTools.DoConsume once after the loop, however many guides
                // matched.
                if (i >= 8)
                {
                    if (!GameManager.Instance.guideView.listGuide[i].IsPlay
                        && SingletonSelf<PlayerInfo>.GetSingleton().Level == GameConfigSelf.Player_Level_Reward)
                    {
                        isPayLevelReward = true;
                    }
                }

                GameManager.Instance.guideView.listGuide[i].IsPlay = true;
            }

            if (isPayLevelReward)
            {
                ViewTools.DoConsume(ItemType.Diamon, GameConfigSelf.Player_Level_Reward_Diamon);
            }
        }
        else
        {
            // On a fresh tutorial, the event is logged and guide 1 starts. Guide 1 is completed
            // later inside OnBtnQuickBuyClick.
            SDKManager.LogEvent("Guideshow");
            GameManager.Instance.guideView.StartGuide(1);
        }

        yield return null;
        // Rating, offline reward and turntable reward are handled only once the last guide in the
        // list has played. During the tutorial none of them is given.
        if (GameManager.Instance.guideView.listGuide[GameManager.Instance.guideView.listGuide.Count - 1].IsPlay)
        {
            if (SDKManager.IsShowRate)
            {
                GameManager.Instance.ShowRate();
            }

            OnOffLineReward();
            CheckTurntableReward();
        }

        if (SingletonSelf<PlayerInfo>.GetSingleton().FiveEarningTime > 0)
        {
            effectGoldRain.SetActive(true);
        }

        CheckFunctionUnlock();
        CheckBtnState();
        ViewTools.CheckQuestsIsComplete();
        // The free-spin badge is shown when at least one turntable count remains.
        // SpintFreeCountChange keeps it up to date afterward.
        objSpinFree.SetActive(SingletonSelf<PlayerInfo>.GetSingleton().TurntableCount > 0);
    }

    /// <summary>
    /// A reward of zero does nothing. When the offline span reaches OffLineRewardTime, the amount
    /// is shown in OffLineRewardView. Shorter spans add the gold and TotalEarnings directly, with
    /// no view.
    /// </summary>
    public void OnOffLineReward()
    {
        var offLineReward = GetOffLineReward(out var offLineTimeSpan);
        if (offLineReward > 0.0)
        {
            if (offLineTimeSpan >= GameConfigSelf.OffLineRewardTime)
            {
                var offLineRewardView = SingletonSelf<ViewManager>.GetSingleton().OpenView<OffLineRewardView>("OffLineRewardView");
                offLineRewardView.RefreshUI(offLineReward);
            }
            else
            {
                SingletonSelf<PlayerInfo>.GetSingleton().Gold += offLineReward;
                SingletonSelf<PlayerInfo>.GetSingleton().TotalEarnings += offLineReward;
            }
        }
    }

    /// <summary>
    /// A stored reward id of 0 or below means nothing is pending. The id is always reset to 0 after
    /// handling, including ids with no case here, so each reward is granted only once.
    /// </summary>
    private void CheckTurntableReward()
    {
        var rewardID = PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_Turntable_RewardID, 0);
        if (rewardID <= 0)
        {
            return;
        }

        switch (rewardID)
        {
            case 1:
                // Ids 1 to 4 add fixed amounts: 150 to DoubleSpeedTime, 60 to FiveEarningTime, 4
                // to GoldenDragonEggQueue, or 20 diamonds.
                SingletonSelf<PlayerInfo>.GetSingleton().DoubleSpeedTime += 150;
                break;
            case 2:
                SingletonSelf<PlayerInfo>.GetSingleton().FiveEarningTime += 60;
                break;
            case 3:
                SingletonSelf<PlayerInfo>.GetSingleton().GoldenDragonEggQueue += 4;
                break;
            case 4:
                SingletonSelf<PlayerInfo>.GetSingleton().Diamonds += 20;
                break;
            case 5:
            case 6:
                // Ids 5 and 6 both pay gold: GoldSecond of the highest level on any cell times a
                // boosts Multiple. Id 5 uses boosts entry 2 and id 6 uses entry 1. For example,
                // GoldSecond 50 with Multiple 120 gives 6000.
                var allCellMaxLevel = ViewTools.GetAllCellMaxLevel();
                var dataByLevel = ModuleManager.GetMergeItemModule().GetDataByLevel(allCellMaxLevel);
                var boostsID = 0;
                switch (rewardID)
                {
                    case 5:
                        boostsID = 2;
                        break;
                    case 6:
                        boostsID = 1;
                        break;
                }

                var rewardGold = dataByLevel.GoldSecond * ModuleManager.GetBoostsShopModule().GetDataByID(boostsID).Multiple;
                SingletonSelf<PlayerInfo>.GetSingleton().Gold += rewardGold;
                break;
        }

        PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_Turntable_RewardID, 0);
    }

    /// <summary>
    /// Builds a Buy request whose second element is the given level value and places it in the cell
    /// at index. CreateMergeItem passes that element on to GetDataByID.
    /// </summary>
    public void CreateGuideItem(int level, int index, bool isBox)
    {
        object[] objArray = { CreateItemType.Buy, level };
        CreateMergeItem(objArray, listCellItem[index], isBox);
    }

    /// <summary>
    /// 检查按钮状态
    /// </summary>
    public void CheckBtnState()
    {
        // The null check lets this run before InitView has bound the button. It is called from
        // gold, price and player-info refreshes.
        if (btnQuickBuy == null)
        {
            return;
        }

        // The quick buy item is five levels below the highest unlocked level, with a floor of 1.
        // For example, 12 gives 7 and 3 gives 1. The button's enabled state follows whether
        // current gold covers that item's gold price.
        var unLockMaxItemLevel = SingletonSelf<PlayerInfo>.GetSingleton().UnLockMaxItemLevel;
        var quickBuyLevel = unLockMaxItemLevel - 5;
        if (quickBuyLevel < 1)
        {
            quickBuyLevel = 1;
        }

        var dataByLevel = ModuleManager.GetMergeItemModule().GetDataByLevel(quickBuyLevel);
        var dataByID = ModuleManager.GetShopModule().GetDataByID(dataByLevel.Data.id);
        ViewTools.SetBtnState(btnQuickBuy, SingletonSelf<PlayerInfo>.GetSingleton().Gold >= dataByID.Price(ShopUnLockType.Gold));
    }

    /// <summary>
    /// 实例化单元格
    /// </summary>
    private void OnInstantiateCell()
    {
        // Any existing cells are destroyed first, so calling this again rebuilds the grid instead
        // of adding to it. Exactly 15 cells are created, numbered by CellIndex 0 to 14.
        for (var index = 0; index < listCellItem.Count; ++index)
        {
            Destroy(listCellItem[index].gameObject);
        }

        listCellItem.Clear();
        for (var index = 0; index < 15; ++index)
        {
            var cellItem = Instantiate(
                ResourceManager.Load<CellItem>(string.Format("{0}CellItem", "Prefab/Game/UI/UIItem/")));
            cellItem.transform.parent = GroupCell.transform;
            cellItem.transform.localScale = Vector3.one;
            cellItem.transform.localPosition = Vector3.zero;
            cellItem.CellIndex = index;
            listCellItem.Add(cellItem);
        }

        // AllCellCount decides how many leading cells start unlocked. The isUnLock argument is
        // false, so no unlock animation plays at start.
        OnRefreshCellInfo(false, SingletonSelf<PlayerInfo>.GetSingleton().AllCellCount, false);
    }

    /// <summary>
    /// 刷新单元格信息
    /// </summary>
    private void OnRefreshCellInfo(bool isUnLock, int cellCount, bool isLevelUp)
    {
        // Cells with index below cellCount are unlocked and the rest are locked. For example,
        // cellCount 9 unlocks indexes 0 to 8 and locks 9 to 14.
        for (var index = 0; index < listCellItem.Count; ++index)
        {
            listCellItem[index].IsLock = false;
            if (index >= cellCount)
            {
                listCellItem[index].IsLock = true;
            }
        }

        // The unlock button is moved to the end of the grid's children before GroupCell.Execute,
        // so the layout places it after every cell.
        btnUnlockCell.transform.SetAsLastSibling();
        GroupCell.Execute();
        //解锁动画
        if (isUnLock)
        {
            // The last free unlocked cell is taken as the newly unlocked one and locked again.
            // YieldUnLock reveals it later. If no cell is free, indexing Count - 1 throws.
            var nullCellItem = GetNullCellItem();
            newUnLockCell = nullCellItem[nullCellItem.Count - 1];
            newUnLockCell.IsLock = true;

            // On a level-up unlock, the reveal is left to RefreshLevelUpRewardItem, which starts
            // its own YieldUnLock once the reward flies. Starting it here too would run the reveal
            // twice.
            if (!isLevelUp)
            {
                StartCoroutine(YieldUnLock(LevelUpRewardType.CellUnLock, 1f));
            }
        }

        // Only active cells get their BoxCollider resized, to the grid's current cell width and
        // height. This keeps the drag hit areas matched to the layout.
        for (var index = 0; index < listCellItem.Count; index++)
        {
            if (listCellItem[index].gameObject.activeSelf)
            {
                listCellItem[index].GetComponent<BoxCollider>().size =
                    new Vector3(GroupCell.cellWidth, GroupCell.cellHeight, 1.0f);
            }
        }
    }

    /// <summary>
    /// 刷新游戏信息
    /// </summary>
    private void OnRefreshGameInfo()
    {
        // The argument is ignored, so passing the current level only triggers a quick buy refresh.
        OnUnLockItemMaxLevelChange(SingletonSelf<PlayerInfo>.GetSingleton().UnLockMaxItemLevel);
    }

    /// <summary>
    /// 刷新玩家信息
    /// </summary>
    private void OnRefreshPlayerInfo()
    {
        lblName.text = SingletonSelf<PlayerInfo>.GetSingleton().UserName;
        lblGold.text = ViewTools.GoldToString(SingletonSelf<PlayerInfo>.GetSingleton().Gold);
        lblDiamonds.text = SingletonSelf<PlayerInfo>.GetSingleton().Diamonds.ToString();
        // Experience fill is the current level's experience divided by the maximum. For example,
        // 30 of 120 fills 0.25.
        sliderExp.fillAmount = SingletonSelf<PlayerInfo>.GetSingleton().NowLevelExp /
                               (float) SingletonSelf<PlayerInfo>.GetSingleton().MaxLevelExp;
        lblLevel.text = SingletonSelf<PlayerInfo>.GetSingleton().Level.ToString();
        RefreshRunwayCount(false, false);
        CheckBtnState();
    }

    /// <summary>
    /// 监听物品合成
    /// </summary>
    private void OnItemMerge(object mData)
    {
        // Merging adds the merged item's MergetExp to NowLevelExp and saves the grid, since the
        // merge changed the cells.
        var data = (MergeItem) mData;
        SingletonSelf<PlayerInfo>.GetSingleton().NowLevelExp += data.mergeItemData.MergetExp;
        SaveCellData();
    }

    /// <summary>
    /// 监听金币改变
    /// </summary>
    private void OnGoldChange(object value)
    {
        // The payload is object[] { from, to, added }, all double, and each must be boxed as
        // double or the casts throw. GameManager animates the label from the old value to the new
        // one.
        var objArray = (object[]) value;
        var from = (double) objArray[0];
        var to = (double) objArray[1];
        var addCurrency = (double) objArray[2];
        GameManager.Instance.OnGoldLabelAni(lblGold, from, to, addCurrency);
        if (lblGold == null)
        {
            return;
        }

        // The pulse tween restarts only when it is not already running, so bursts of gold changes
        // do not keep restarting it.
        var component = lblGold.GetComponent<UITweener>();
        if (!component.enabled)
        {
            component.ResetToBeginning();
            component.PlayForward();
        }

        CheckBtnState();
    }

    /// <summary>
    /// 监听经验改变
    /// </summary>
    private void OnExpChange(object value)
    {
        // The value is boxed as double and divided by MaxLevelExp to give a fill between 0 and 1.
        sliderExp.fillAmount = (float) (double) value / SingletonSelf<PlayerInfo>.GetSingleton().MaxLevelExp;
    }

    /// <summary>
    /// 监听钻石改变
    /// </summary>
    private void OnDiamondsChange(object value)
    {
        lblDiamonds.text = value.ToString();
    }

    /// <summary>
    /// 监听创建合成物品
    /// </summary>
    private void OnCreateMergeItem(object mData)
    {
        // A new egg goes into a random free unlocked cell. When no cell is free, DragonEggQueue
        // goes up by one instead, and CheckDragonQueue places the egg once a cell frees up.
        var nullCellItem = GetNullCellItem();
        if (nullCellItem.Count > 0)
        {
            //在空单元格 生成物品
            var index = Random.Range(0, nullCellItem.Count);
            CreateMergeItem(mData, nullCellItem[index], true);
        }
        else
        {
            SingletonSelf<PlayerInfo>.GetSingleton().DragonEggQueue++;
        }

        // The bird tween replays on every create request, whether the egg was placed or queued.
        twnBird.ResetToBeginning();
        twnBird.PlayForward();
    }

    /// <summary>
    /// 获取空单元格
    /// </summary>
    public List<CellItem> GetNullCellItem()
    {
        // A cell counts as free only if it is unlocked and empty. The cells come back in grid
        // order, so callers taking the last element get the highest free index.
        var cellItemList = new List<CellItem>();
        for (var index = 0; index < listCellItem.Count; index++)
        {
            if (!listCellItem[index].IsHaveMergeItem() && !listCellItem[index].IsLock)
            {
                cellItemList.Add(listCellItem[index]);
            }
        }

        return cellItemList;
    }

    /// <summary>
    /// 创建合成物品
    /// </summary>
    private void CreateMergeItem(object mData, CellItem cellItem, bool isBox = false)
    {
        // mData is object[] { CreateItemType, value }. A Down request always makes a box, is
        // golden when value is DragonEggType.Golden, and draws a random level. Any other type
        // reads value as an int id and marks the item as bought.
        MergeItemData data = null;
        var isBuy = false;
        var objArray = (object[]) mData;
        var isGolden = false;
        if ((CreateItemType) objArray[0] == CreateItemType.Down)
        {
            isBox = true;
            var dragonEggType = (DragonEggType) objArray[1];
            if (dragonEggType == DragonEggType.Golden)
            {
                isGolden = true;
            }

            data = ModuleManager.GetMergeItemModule().GetDataByLevel(GetRandomMergeItemLevel());
            isBuy = false;
        }
        else
        {
            data = ModuleManager.GetMergeItemModule().GetDataByID((int) objArray[1]);
            isBuy = true;
        }


        // A lookup that returns null creates nothing and does not save.
        if (data != null)
        {
            CreateMergeItem(data, cellItem.transform, isBox, isBuy, isGolden);
        }
    }

    /// <summary>
    /// 随机合成物品的等级
    /// </summary>
    private int GetRandomMergeItemLevel()
    {
        // The gift range comes from the data for the highest unlocked level. Gift table rows are
        // read from 1 upward, and each row is relabelled with the next level in the range. For
        // example, range 4 to 6 reads rows 1, 2 and 3 as levels 4, 5 and 6.
        var dataByLevel = ModuleManager.GetMergeItemModule()
            .GetDataByLevel(SingletonSelf<PlayerInfo>.GetSingleton().UnLockMaxItemLevel);
        var giftMinLevel = dataByLevel.GetGiftMinLevel;
        var giftMaxLevel = dataByLevel.GetGiftMaxLevel;
        var source = new List<DownGiftData>();
        var totalWeight = 0;
        var rowPosition = 0;
        for (var level = giftMinLevel; level <= giftMaxLevel; ++level)
        {
            ++rowPosition;
            var giftData = ModuleManager.GetDownGiftModule().GetDataByLevel(rowPosition);
            giftData.Level = level;
            totalWeight += giftData.Data.weight;
            source.Add(giftData);
        }

        var levelBag = new List<int>();
        for (var index = 0; index < source.Count; ++index)
        {
            // Each level goes into the bag about share × 100 times, with the fraction cut off.
            // Weights 50, 30 and 20 give 50, 30 and 20 entries. Weights 1, 1 and 1 give 33 each,
            // 99 in all. The range must yield at least one entry, or levels[levelIndex] has
            // nothing to read.
            var weightShare = source[index].Data.weight / (float) totalWeight;
            for (var i = 0; i < (int) (weightShare * 100.0); ++i)
            {
                levelBag.Add(source[index].Level);
            }
        }

        // The bag is shuffled by ViewTools.RandomList and then indexed at random. The chance of
        // each level follows its entry count.
        var levels = ViewTools.RandomList(levelBag);
        var levelIndex = Random.Range(0, levels.Count);
        return levels[levelIndex];
    }

    #region 合成物品

    /// <summary>
    /// 创建合成物品
    /// </summary>
    private MergeItem CreateMergeItem(MergeItemData data, Transform parent, bool isBox, bool isBuy, bool isGolden,
        bool isInit = false)
    {
        // Boxes start far above the cell and drop into place. The tween starts from the item's
        // position before parenting and ends at local zero, after a 0.5 second delay, over 1
        // second, using curve TweenArray[0]. Items that are not boxes are placed at the cell's
        // centre straight away.
        var mergeItem =
            Instantiate(
                ResourceManager.Load<MergeItem>(string.Format("{0}MergeItem", "Prefab/Game/UI/UIItem/")));

        if (isBox)
        {
            mergeItem.transform.localPosition = new Vector3(0.0f, 1000f, 0.0f);
            var tweenPosition = mergeItem.gameObject.AddComponent<TweenPosition>();
            tweenPosition.from = tweenPosition.transform.position;
            mergeItem.transform.parent = parent;
            tweenPosition.to = Vector3.zero;
            tweenPosition.delay = 0.5f;
            tweenPosition.animationCurve = GameManager.Instance.TweenArray[0];
            tweenPosition.duration = 1f;
            tweenPosition.ResetToBeginning();
            tweenPosition.PlayForward();
        }
        else
        {
            mergeItem.transform.parent = parent;
            mergeItem.transform.localPosition = Vector3.zero;
        }

        mergeItem.transform.localScale = Vector3.one;
        mergeItem.RefreshItem(data, isBox, isBuy, isGolden);
        // The quest progress for a new item is reported only when Quests is unlocked and the item
        // is not being restored with isInit.
        if (GameManager.Instance.FunctionsTable[Function.Quests].isUnLock && !isInit)
        {
            QuestsModule.OnAchievementDataChange(QuestsType.NewItem, data.Data.level);
        }

        // Saving after each item keeps PlayerPrefs current. During ReadCellData this rewrites the
        // save once per restored item.
        SaveCellData();
        return mergeItem;
    }

    #endregion

    /// <summary>
    /// 监听运行带添加物品
    /// </summary>
    private void OnRunwayAddItem(object value)
    {
        // The item is ignored once the runway already holds RunwayCount items. In that case
        // nothing is marked as running and nothing is saved.
        if (listMergeRunItem.Count >= SingletonSelf<PlayerInfo>.GetSingleton().RunwayCount)
        {
            return;
        }
        //触发了其中一个指示箭头
        if (GameManager.Instance.guideView.NowGuideID != 0)
        {
            //如果该箭头是第四个箭头
            if (GameManager.Instance.guideView.NowGuideID == 4)
            {
                // During guide 4, input through the UI camera is switched off until
                // YieldStartGuide turns it back on and starts guide 5.
                GameManager.Instance.uicamera.enabled = false;
                StartCoroutine(YieldStartGuide());
            }

            GameManager.Instance.guideView.CloseGuide(GameManager.Instance.guideView.NowGuideID);
        }

        PlaySoundManager.Instance.PlayAudio(
            "runway_In");
        // The cell item stays in its cell with IsRunState set. A separate MergeRunItem copy with
        // the same data moves along the runway and is tracked in listMergeRunItem.
        var mergeItem = (MergeItem) value;
        mergeItem.IsRunState = true;
        MergeRunItem runItem = Instantiate(ResourceManager.Load<MergeRunItem>(
            string.Format("{0}MergeRunItem", "Prefab/Game/UI/UIItem/")));
        runItem.SetData(mergeItem.mergeItemData);
        runItem.transform.parent = runwayParent;
        runItem.transform.localPosition = Vector3.zero;
        runItem.transform.localScale = Vector3.one;
        // After adding, gold per second is summed again, the icons and label are repainted, and
        // the run flag is saved.
        listMergeRunItem.Add(runItem);
        RefreshGoldSecond();
        RefreshRunwayCount(true, false);
        SaveCellData();
    }

    private IEnumerator YieldStartGuide()
    {
        // Waits half of item 2's speed value in seconds before starting guide 5. For example, a
        // speed of 4 waits 2 seconds.
        yield return new WaitForSeconds(
            ModuleManager.GetMergeItemModule().GetDataByID(2).Data.speed * 0.5f);
        GameManager.Instance.uicamera.enabled = true;
        GameManager.Instance.guideView.StartGuide(5);
    }

    /// <summary>
    /// 监听运行带移除物品
    /// </summary>
    private void OnRunwayRemoveItem(object value)
    {
        // The match is the first active run item whose data id equals the item's data id. Two
        // runway copies of the same item type are interchangeable here. The match flies back
        // toward the cell's world position and leaves the list.
        var mergeItem = (MergeItem) value;
        for (var index = 0; index < listMergeRunItem.Count; ++index)
        {
            if (listMergeRunItem[index].gameObject.activeSelf &&
                listMergeRunItem[index].mData.Data.id == mergeItem.mergeItemData.Data.id)
            {
                PlaySoundManager.Instance.PlayAudio(
                    "runway_Out");
                listMergeRunItem[index].OnBack(mergeItem.transform.position);
                listMergeRunItem.RemoveAt(index);
                break;
            }
        }

        // These refreshes run even when no run item matched.
        RefreshGoldSecond();
        RefreshRunwayCount(true, false);
        SaveCellData();
    }

    /// <summary>
    /// 刷新金币每秒
    /// </summary>
    private void RefreshGoldSecond()
    {
        // Sums GoldSecond over the runway items and rounds half away from zero, so 12.5 becomes
        // 13. The rounded value is shown, stored in ScendGold for offline rewards, and broadcast
        // as a formatted string.
        var goldSecond = 0.0;
        for (var index = 0; index < listMergeRunItem.Count; ++index)
        {
            goldSecond += listMergeRunItem[index].mData.GoldSecond;
        }

        var roundedGoldSecond = Math.Round(goldSecond, 0, MidpointRounding.AwayFromZero);
        lblGoldSecond.text = string.Format("{0}/sec", ViewTools.GoldToString(roundedGoldSecond));
        SingletonSelf<PlayerInfo>.GetSingleton().ScendGold = roundedGoldSecond;
        EventDispatcher.Instance.InvokeTrigger(EventNameList.OnScendGoldChange, ViewTools.GoldToString(roundedGoldSecond));
    }

    /// <summary>
    /// 删除运行带物品
    /// </summary>
    public void OnDeleteRunwayItem(GameObject obj)
    {
        // The object is destroyed without changing listMergeRunItem, which OnRunwayRemoveItem has
        // already updated.
        Destroy(obj);
        SaveCellData();
    }

    /// <summary>
    /// 监听显示增加金币奖励提示
    /// </summary>
    /// <param name="value"></param>
    private void OnShowAddGoldPrompt(object value)
    {
        // The value must be a boxed double. A pooled "+amount" prompt spawns at the runway end,
        // and the gold burst effect is drawn one depth step above it.
        PlaySoundManager.Instance.PlayAudio("runway_Finish");
        var component = runwayEnd.GetComponent<UITweener>();
        component.ResetToBeginning();
        component.PlayForward();
        var prompt = PoolManager.instance.poolEffect.Spwan("AddGoldPrompt",
            runwayEnd,
            Vector3.zero, Quaternion.identity, "Prefab/Game/UI/UIItem/");
        prompt.GetComponent<AddGoldPrompt>().lblText.text =
            string.Format("+{0}", ViewTools.GoldToString((double) value));
        var newEffect =
            PoolManager.instance.poolEffect.DoSpawnNew("Effect_GoldBom", runwayEnd, new Vector3(0.0f, 0.0f, -1f),
                1f);
        newEffect.GetComponent<UIPanelSort>().SetDepth(prompt.GetComponent<UIPanel>(), 1);
    }

    /// <summary>
    /// 监听玩家升级
    /// </summary>
    private void OnPlayerLevelUp(object value)
    {
        // The bar is cleared to zero for the new level. SetEvent then rebuilds the level-up
        // callback for this level-up.
        var level = (int) value;
        lblLevel.text = level.ToString();
        sliderExp.fillAmount = 0 / (float) SingletonSelf<PlayerInfo>.GetSingleton().MaxLevelExp;
        SetEvent();

        // While UnLockNewMergeView is active, the callback is kept instead of invoked. Because it
        // is public, other code can invoke it once that view is done.
        if (SingletonSelf<ViewManager>.GetSingleton().GetView<UnLockNewMergeView>("UnLockNewMergeView") != null &&
            SingletonSelf<ViewManager>.GetSingleton().GetView<UnLockNewMergeView>("UnLockNewMergeView").gameObject
                .activeSelf)
        {
            return;
        }

        // The callback is cleared right after use, so a single level-up opens LevelUpView and pays
        // its rewards only once here.
        openLevelUpViewEvent?.Invoke(level);
        openLevelUpViewEvent = null;
    }

    /// <summary>
    /// 设置事件
    /// </summary>
    private void SetEvent()
    {
        // The callback opens LevelUpView and adds the level's gold and diamond rewards. A reward
        // of zero or less is skipped.
        openLevelUpViewEvent = level =>
        {
            SingletonSelf<ViewManager>.GetSingleton().OpenView<LevelUpView>("LevelUpView");
            var playerItem = SingletonSelf<PlayerInfo>.GetSingleton().GetDataByLevel(level);
            if (playerItem.rewardGold > 0)
            {
                SingletonSelf<PlayerInfo>.GetSingleton().Gold += playerItem.rewardGold;
            }

            if (playerItem.rewardDiamond <= 0)
            {
                return;
            }

            SingletonSelf<PlayerInfo>.GetSingleton().Diamonds += playerItem.rewardDiamond;
        };
    }

    /// <summary>
    /// 监听解锁物品格子
    /// </summary>
    private void OnCellCountChange(object value)
    {
        // The payload is a boxed bool telling whether the unlock came from a level-up.
        // OnRefreshCellInfo uses it to choose who starts the reveal animation.
        var isLevelUp = (bool) value;
        btnUnlockCell.gameObject.SetActive(SingletonSelf<PlayerInfo>.GetSingleton().UnlockCellCount < 3);
        btnUnlockCell.transform.SetAsLastSibling();
        OnRefreshCellInfo(true, SingletonSelf<PlayerInfo>.GetSingleton().AllCellCount, isLevelUp);
        SaveCellData();
    }

    /// <summary>
    /// 监听解锁运行带数
    /// </summary>
    private void OnRunwayCountChange(object value)
    {
        // The isUnLock argument is true, so the newest runway icon stays hidden and the label
        // keeps its old text until YieldUnLock shows them.
        RefreshRunwayCount(false, true);
        SaveCellData();
    }

    /// <summary>
    /// 监听解锁物品
    /// </summary>
    private void OnUnLockItemMaxLevelChange(object value)
    {
        RefreshQuickBuyItem();
    }

    /// <summary>
    /// 刷新快捷购买信息
    /// </summary>
    private void RefreshQuickBuyItem()
    {
        // Uses the same level-minus-five rule, with a floor of 1, as CheckBtnState. The button's
        // icon and price label are filled from that item, and the shop entry is cached for clicks
        // and price events.
        var unLockMaxItemLevel = SingletonSelf<PlayerInfo>.GetSingleton().UnLockMaxItemLevel;
        var quickBuyLevel = unLockMaxItemLevel - 5;
        if (quickBuyLevel < 1)
        {
            quickBuyLevel = 1;
        }

        var dataByLevel = ModuleManager.GetMergeItemModule().GetDataByLevel(quickBuyLevel);
        var dataByID = ModuleManager.GetShopModule().GetDataByID(dataByLevel.Data.id);
        btnQuickBuy.transform.Find("picIcon").GetComponent<UISprite>().spriteName = dataByLevel.Data.cellIconName;
        btnQuickBuy.transform.Find("lblMoney").GetComponent<UILabel>().text =
            ViewTools.GoldToString(dataByID.Price(ShopUnLockType.Gold));
        quickBuyShopData = dataByID;
        CheckBtnState();
    }

    /// <summary>
    /// 监听商品价格发生改变
    /// </summary>
    /// <param name="value"></param>
    private void OnShopItemPriceChange(object value)
    {
        // Only a price change for the cached quick buy entry causes a refresh. Before the first
        // refresh the cache is null, so every event is ignored.
        var shopItemData = (ShopItemData) value;
        if (quickBuyShopData != null && shopItemData.Data.id == quickBuyShopData.Data.id)
        {
            RefreshQuickBuyItem();
        }
    }

    #region 拖拽事件

    /// <summary>
    /// 监听物品拖拽开始
    /// </summary>
    private void OnDragStart(object value)
    {
        // Highlights the other cells that hold an item of the same level which is neither a box
        // nor on the runway. These are the merge targets for the dragged item. The dragged item's
        // own cell is skipped by comparing CellIndex.
        var mergeItem = (MergeItem) value;

        for (var index = 0; index < listCellItem.Count; index++)
        {
            if (listCellItem[index].IsHaveMergeItem()
                && listCellItem[index].CellIndex != mergeItem.GetCellItem.CellIndex
                && listCellItem[index].GetItem.mergeItemData.Data.level == mergeItem.mergeItemData.Data.level
                && !listCellItem[index].GetItem.IsBox && !listCellItem[index].GetItem.IsRunState)
            {
                listCellItem[index].SetHight(true);
            }
        }

        picDelete.alpha = 1f;
        picDelete.transform.localScale = new Vector3(1.2f, 1.2f, 0.0f);
    }

    /// <summary>
    /// 监听物品拖拽结束
    /// </summary>
    private void OnDragEnd(object value)
    {
        // Removes the highlight from every cell, whatever drag started, and resets the delete icon
        // to its idle alpha and scale.
        for (var index = 0; index < listCellItem.Count; index++)
        {
            listCellItem[index].SetHight(false);
        }

        picDelete.alpha = 0.7f;
        picDelete.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 删除物品
    /// </summary>
    private void OnDeleteMergeItem(object value)
    {
        PlaySoundManager.Instance.PlayAudio(
            "delete_Dragon");
        var mergeItem = (MergeItem) value;
        // The item's DeleteItemValue goes to both Gold and TotalEarnings. The sell effect is drawn
        // one depth step above this view's panel.
        SingletonSelf<PlayerInfo>.GetSingleton().Gold += mergeItem.mergeItemData.DeleteItemValue;
        SingletonSelf<PlayerInfo>.GetSingleton().TotalEarnings += mergeItem.mergeItemData.DeleteItemValue;
        var newEffect = PoolManager.instance.poolEffect.DoSpawnNew("Effect_Sell", picDelete.transform,
            new Vector3(0.0f, 50f, -1f), 1.7f);
        newEffect.GetComponent<UIPanelSort>().SetDepth(transform.GetComponent<UIPanel>(), 1);
        SaveCellData();
    }
    #endregion


    #region 存储格子数据

    /// <summary>
    /// 监听程序退出
    /// </summary>
    /// <param name="value"></param>
    private void OnApplicationQuit_(object value)
    {
        SaveCellData();
    }

    /// <summary>
    /// 存储格子数据
    /// </summary>
    private void SaveCellData()
    {
        // Each cell is written in grid order as "0;" when empty, or "1,level,run;" when it holds
        // an item, where run is 1 for an item on the runway. For example, a level 5 idle item, an
        // empty cell and a level 3 running item give "1,5,0;0;1,3,1;".
        var cellInfo = string.Empty;
        for (var index = 0; index < listCellItem.Count; index++)
        {
            var cell = string.Empty;
            cell += listCellItem[index].IsHaveMergeItem() ? "1" : "0";
            if (listCellItem[index].IsHaveMergeItem())
            {
                cell += "," + listCellItem[index].GetItem.mergeItemData.Data.level + ",";
                cell += listCellItem[index].GetItem.IsRunState ? "1" : "0";
            }

            cell += ";";
            cellInfo += cell;
        }

        PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_Cell_Info, cellInfo);
    }

    /// <summary>
    /// 读取格子数据
    /// </summary>
    private void ReadCellData()
    {
        // Splitting the saved string on ';' leaves an empty last segment, which is skipped.
        // Segment i goes to listCellItem[i], so the cell order must match the order SaveCellData
        // used.
        var cellInfo = PlayerPrefsTool.GetDataForString(PlayerPrefsTool.Player_Cell_Info);
        var cells = cellInfo.Split(';');
        var mergeItemList = new List<MergeItem>();
        for (var index = 0; index < cells.Length; index++)
        {
            if (cells[index] == string.Empty)
            {
                continue;
            }

            // A cell starting with "1" must have a level and a run flag after it. The level is
            // parsed with int.Parse, which throws on text that is not a number.
            var cell = cells[index].Split(',');
            if (cell[0] != "1")
            {
                continue;
            }

            var dataByLevel = ModuleManager.GetMergeItemModule().GetDataByLevel(int.Parse(cell[1]));
            // isInit is true here, so restored items do not count as new items for quests.
            // CreateMergeItem saves after each item, but the saved string has already been read
            // into cellInfo.
            var mergeItem = CreateMergeItem(dataByLevel, listCellItem[index].transform, false, false, false, true);
            mergeItem.IsRunState = cell[2] == "1";
            if (mergeItem.IsRunState)
            {
                mergeItemList.Add(mergeItem);
            }
        }

        //为了让runitem元素显示
        StartCoroutine(YildAddRunItem(mergeItemList));
    }

    /// <summary>
    /// Running items are sent back to the runway one at a time, 0.1 seconds apart, through the
    /// normal add path. That path also applies the capacity check and rebuilds the run copies.
    /// </summary>
    private IEnumerator YildAddRunItem(List<MergeItem> list)
    {
        for (var i = 0; i < list.Count; i++)
        {
            OnRunwayAddItem(list[i]);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator YildAddItemForRunway(string[] cellInfo, int i)
    {
        yield return new WaitForSeconds(1f);
    }

    #endregion

    #region BtnClick

    /// <summary>
    /// 注册金币事件
    /// </summary>
    public void RegisterGoldEvent()
    {
        // Re-syncs the gold label to the current value, then subscribes OnGoldChange again. This
        // pairs with the shop and quest clicks, which unsubscribe it while their views are open.
        lblGold.text = ViewTools.GoldToString(SingletonSelf<PlayerInfo>.GetSingleton().Gold);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
    }

    /// <summary>
    /// 点击商店按钮
    /// </summary>
    private void OnBtnShopClick()
    {
        SDKManager.LogEvent("Shop_click");
        // The main gold label stops reacting to gold events while the shop is open.
        // RegisterGoldEvent restores it.
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
        SingletonSelf<ViewManager>.GetSingleton().OpenView<ShopView>("ShopView");
    }

    /// <summary>
    /// 点击任务按钮
    /// </summary>
    private void OnBtnTaskClick()
    {
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
        SingletonSelf<ViewManager>.GetSingleton().OpenView<QuestsView>("QuestsView");
    }

    /// <summary>
    /// 点击快速购买按钮
    /// </summary>
    private void OnBtnQuickBuyClick()
    {
        // isBought records whether a purchase happened. When nothing was bought, only the plain
        // click sound plays.
        var isBought = false;
        // A purchase happens only with a cached entry, enough gold for its price, and at least one
        // free cell. With no free cell, the "No More Position" tip shows and nothing is charged.
        if (quickBuyShopData != null)
        {
            var price = quickBuyShopData.Price(ShopUnLockType.Gold);
            if (SingletonSelf<PlayerInfo>.GetSingleton().Gold >= price)
            {
                var nullCellItem = GetNullCellItem();
                if (nullCellItem.Count > 0)
                {
                    isBought = true;
                    PlaySoundManager.Instance.PlayAudio(
                        "buy_Dragon");
                    // Gold is taken and BuyCount raised before the item is created. Any price
                    // change for this entry then reaches OnShopItemPriceChange.
                    SingletonSelf<PlayerInfo>.GetSingleton().Gold -= price;
                    quickBuyShopData.BuyCount++;
                    var index = Random.Range(0, nullCellItem.Count);
                    // Until tutorial guides 1 and 2 have played, the purchase always creates item
                    // id 1 in cell 0 and then cell 1, and moves the tutorial on. The random index
                    // is only used after that.
                    if (!GameManager.Instance.guideView.GetUserGuide(1).IsPlay)
                    {
                        object[] objArray = {CreateItemType.Buy, 1};
                        CreateMergeItem(objArray, listCellItem[0]);
                        GameManager.Instance.guideView.CloseGuide(1);
                        GameManager.Instance.guideView.StartGuide(2);
                    }
                    else if (!GameManager.Instance.guideView.GetUserGuide(2).IsPlay)
                    {
                        object[] objArray = {CreateItemType.Buy, 1};
                        CreateMergeItem(objArray, listCellItem[1]);
                        GameManager.Instance.guideView.CloseGuide(2);
                        GameManager.Instance.guideView.StartGuide(3);
                    }
                    else
                    {
                        object[] objArray = {CreateItemType.Buy, quickBuyShopData.Data.itemID};
                        CreateMergeItem(objArray, nullCellItem[index]);
                    }

                    SDKManager.LogEvent("Getdragon");
                    OnRefreshPlayerInfo();
                }
                else
                {
                    TipsView.ShowTips("No More Position");
                }
            }
        }

        if (!isBought)
        {
            PlaySoundManager.Instance.PlayAudio(
                "click_Btn");
        }
    }

    #endregion

    #region 双倍速度

    /// <summary>
    /// 刷新双倍速度时间
    /// </summary>
    private void RefreshDoubleSpeedTime()
    {
        // With bonus time left, the speed tab shows "X2.00" and every runway item is told it runs
        // at double speed. When time is up, all of them are reset and the button shows its default
        // label.
        if (SingletonSelf<PlayerInfo>.GetSingleton().DoubleSpeedTime > 0)
        {
            if (!groupSpeedTab.activeSelf)
            {
                groupSpeedTab.SetActive(true);
                lblSpeedValue.text = "X2.00";
            }
            for (var i = 0; i < listMergeRunItem.Count; i++)
            {
                listMergeRunItem[i].RefreshDoubleSpeedTime(true);
            }
            // Shows the remaining seconds as mm:ss with leading zeros. For example, 125 shows
            // "02:05" and 754 shows "12:34". More than 99 minutes prints three minute digits.
            var doubleSpeedTime = SingletonSelf<PlayerInfo>.GetSingleton().DoubleSpeedTime;
            var minutes = doubleSpeedTime / 60;
            var seconds = doubleSpeedTime % 60;
            var time = string.Empty;
            if (minutes < 10)
            {
                time = time + "0" + minutes;
            }
            else
            {
                time += minutes;
            }

            time += ":";
            if (seconds < 10)
            {
                time = time + "0" + seconds;
            }
            else
            {
                time += seconds;
            }

            btnDoubleSpeed.transform.GetComponentInChildren<UILabel>().text = time;
        }
        else
        {
            if (groupSpeedTab.activeSelf)
            {
                groupSpeedTab.SetActive(false);
            }

            for (var i = 0; i < listMergeRunItem.Count; i++)
            {
                listMergeRunItem[i].RefreshDoubleSpeedTime(false);
            }
            btnDoubleSpeed.transform.GetComponentInChildren<UILabel>().text = "SPEED×2";
        }
    }

    #endregion

    /// <summary>
    /// 刷新运行带数量
    /// </summary>
    private void RefreshRunwayCount(bool isRunCountChange, bool isUnLock)
    {
        // isRunCountChange true only re-tints icons and swaps their sprites. False first hides all
        // ten icons and shows the first RunwayCount. isUnLock true also keeps the newest icon
        // hidden and leaves the label text for YieldUnLock.
        if (!isUnLock)
        {
            lblRunwayCount.text =
                string.Format("{0}/{1}", listMergeRunItem.Count, SingletonSelf<PlayerInfo>.GetSingleton().RunwayCount);
        }

        var color = ModuleManager.GetAdditionPropModule().GetNowAdditionPropData(AdditionPropType.Earning).Data.Color;
        if (!isRunCountChange)
        {
            for (var i = 0; i < listRunwayIcon.Count; ++i)
            {
                listRunwayIcon[i].gameObject.SetActive(false);
            }

            for (var i = 0; i < SingletonSelf<PlayerInfo>.GetSingleton().RunwayCount; ++i)
            {
                var uiSprite = listRunwayIcon[i];
                uiSprite.gameObject.SetActive(true);
                uiSprite.color = ViewTools.HexToColor(color);
            }

            //解决解锁问题
            if (isUnLock)
            {
                listRunwayIcon[SingletonSelf<PlayerInfo>.GetSingleton().RunwayCount - 1].gameObject.SetActive(false);
            }
        }

        // The first Count icons get the filled sprite and the rest the empty one. For example,
        // RunwayCount 4 with 2 items running marks indexes 0 and 1 filled and 2 and 3 empty.
        var usedIconCount = 0;
        for (var i = 0; i < SingletonSelf<PlayerInfo>.GetSingleton().RunwayCount; ++i)
        {
            if (usedIconCount < listMergeRunItem.Count)
            {
                listRunwayIcon[i].color = ViewTools.HexToColor(color);
                listRunwayIcon[i].spriteName = "UI_Icon_20_a";
                ++usedIconCount;
            }
            else
            {
                listRunwayIcon[i].color = ViewTools.HexToColor(color);
                listRunwayIcon[i].spriteName = "UI_Icon_20_b";
            }
        }

        // Moves the count label above the highest visible icon by the label's height plus 20.
        if (SingletonSelf<PlayerInfo>.GetSingleton().RunwayCount > 0)
        {
            var x = lblRunwayCount.transform.localPosition.x;
            var y = listRunwayIcon[SingletonSelf<PlayerInfo>.GetSingleton().RunwayCount - 1].transform
                .localPosition.y + lblRunwayCount.height + 20f;
            lblRunwayCount.transform.localPosition = new Vector3(x, y, 0.0f);
        }

        SaveCellData();
    }

    /// <summary>
    /// 获取离线收益
    /// </summary>
    private double GetOffLineReward(out long offLineTimeSpan)
    {
        // Elapsed time is now minus the saved quit time. When no quit time was saved, the default
        // is now, which gives 0 seconds; an unreadable value leaves both the reward and the span
        // at 0.
        var offLineReward = 0.0;
        long quitTime = 0;
        offLineTimeSpan = 0L;
        var timeForScend = GameManager.Instance.GetTimeForScend();
        if (long.TryParse(
            PlayerPrefsTool.GetDataForString(PlayerPrefsTool.Application_Quit_Time,
                timeForScend.ToString()),
            out quitTime))
        {
            var second = timeForScend - quitTime;
            // Offline time is capped at 21600 seconds (six hours) before the reward is worked out.
            var maxSecond = 21600;
            if (second > maxSecond)
            {
                second = maxSecond;
            }

            offLineTimeSpan = second;
            offLineReward = 0.0;
            var lastBandEnd = 0;
            foreach (var pair in GameConfigSelf.OffLineRewardTable)
            {
                var bandEnd = pair.Key * 60 * 60;
                // lastBandEnd holds the running end of the previous band in seconds. Band length is
                // this key in seconds minus that end, so the keys must be ascending hour marks. Time
                // left after the last key earns nothing.
                var bandLength = bandEnd - lastBandEnd;
                lastBandEnd += bandLength;
                // Each band pays band seconds × ScendGold × its multiplier, rounded. For example,
                // keys {1: 1.0, 3: 0.5} with 10 gold per second and 7200 seconds give 3600 × 10 =
                // 36000, then 3600 × 10 × 0.5 = 18000, for 54000 in total.
                if (second >= bandLength)
                {
                    var bandGold = bandLength * SingletonSelf<PlayerInfo>.GetSingleton().ScendGold * pair.Value;
                    var roundedGold = Math.Round(bandGold, 0, MidpointRounding.AwayFromZero);
                    offLineReward += roundedGold;
                    second -= bandLength;
                }
                else
                {
                    var bandGold = second * SingletonSelf<PlayerInfo>.GetSingleton().ScendGold * pair.Value;
                    var roundedGold = Math.Round(bandGold, 0, MidpointRounding.AwayFromZero);
                    offLineReward += roundedGold;
                    break;
                }
            }
        }

        return offLineReward;
    }

    #region 双倍速度动画

    /// <summary>
    /// 打开双倍速度动画
    /// </summary>
    public void OpenDoubleSpeedTween()
    {
        // Both animation groups are shown and the outer tween restarts. The dragon is put back at
        // x = -750 so each play starts from the same offscreen-left spot.
        PlaySoundManager.Instance.PlayAudio("double_Speed");
        groupTweenDoubleSpeedDragon.SetActive(true);
        groupTweenDoubleSpeed.SetActive(true);
        var component = groupTweenDoubleSpeed.GetComponent<UITweener>();
        component.ResetToBeginning();
        component.PlayForward();
        ViewTools.PlayTweenElement(
            null, groupTweenDoubleSpeed.transform);
        groupTweenDoubleSpeedDragon.GetComponent<UITweener>().ResetToBeginning();
        groupTweenDoubleSpeedDragon.transform.localPosition = new Vector3(-750f,
            groupTweenDoubleSpeedDragon.transform.localPosition.y, 0.0f);
    }

    /// <summary>
    /// 监听双倍动画结束
    /// </summary>
    public void OnDoubleSpeedDragonTweenEnd()
    {
        // Hides only the dragon child. CloseDoubleSpeedTween hides the whole group.
        groupTweenDoubleSpeedDragon.SetActive(false);
    }

    /// <summary>
    /// 监听双倍动画结束
    /// </summary>
    public void CloseDoubleSpeedTween()
    {
        groupTweenDoubleSpeed.SetActive(false);
    }

    #endregion

    /// <summary>
    /// 监听金币动画
    /// </summary>
    private void OnGlodGroupTween(object value)
    {
        // Pulses the gold group whenever OnGoldTweenPlay fires; the payload is ignored.
        var component = groupGold.GetComponent<UITweener>();
        component.ResetToBeginning();
        component.PlayForward();
    }

    public void GetOffLineGold()
    {
        // The currency tween is drawn nine depth steps above this view's panel, so it shows over
        // the main screen.
        offLineGoldTween.Show(AddCurrencyTween.Currency.Gold,
            transform.GetComponent<UIPanel>().depth + 9);
    }

    /// <summary>
    /// 关闭特效
    /// </summary>
    private IEnumerator YieldCloseEffect(GameObject effect, float time)
    {
        yield return new WaitForSeconds(time);
        effect.SetActive(false);
    }

    /// <summary>
    /// 点击双倍速度按钮
    /// </summary>
    private void OnBtnDoubleSpeedClick()
    {
        SDKManager.LogEvent("Doublespeed_click");
        SingletonSelf<ViewManager>.GetSingleton().OpenView<DoubleSpeedView>("DoubleSpeedView");
    }

    #region Tips 指针

    /// <summary>
    /// 指针停止滑动
    /// </summary>
    private void OnFingerSlider(object value)
    {
        // The payload must be a boxed float.
        CheckGudie((float) value);
    }

    /// <summary>
    /// 开启指针动画
    /// </summary>
    private void OpenFingerTween()
    {
        if (!
            GameManager.Instance.guideView.listGuide[GameManager.Instance.guideView.listGuide.Count - 1].IsPlay
            ||
            picFinger.gameObject.activeSelf)
        {
            return;
        }

        picFinger.gameObject.SetActive(true);
        var maxLevelItem = GetMaxLevelItem();
        picFinger.GetComponent<TweenPosition>().ResetToBeginning();
        picFinger.GetComponent<TweenPosition>().from = maxLevelItem.transform.parent.localPosition;
        picFinger.GetComponent<TweenPosition>().to = transform.Find("GroupRunway/Enter").localPosition;
        picFinger.GetComponent<TweenPosition>().PlayForward();
    }

    #endregion

    /// <summary>
    /// 获取空闲物品
    /// </summary>
    private List<MergeItem> GetNormalMergeItem()
    {
        // Returns the items that are not boxes and not on the runway, in grid order. These count
        // as idle.
        var mergeItemList = new List<MergeItem>();
        for (var i = 0; i < listCellItem.Count; i++)
        {
            if (null != listCellItem[i].GetItem && !listCellItem[i].GetItem.IsBox 
                                                && !listCellItem[i].GetItem.IsRunState)
            {
                mergeItemList.Add(listCellItem[i].GetItem);
            }
        }

        return mergeItemList;
    }

    /// <summary>
    /// 获取最大等级的 MergeItem 物品
    /// </summary>
    /// <returns></returns>
    private MergeItem GetMaxLevelItem()
    {
        // Starts from the first idle item and keeps the first one found at each higher level. With
        // no idle items, normalMergeItem[0] throws, so callers must make sure at least one exists.
        var normalMergeItem = GetNormalMergeItem();
        var mergeItem = normalMergeItem[0];
        for (var i = 0; i < normalMergeItem.Count; i++)
        {
            if (normalMergeItem[i].mergeItemData.Data.level > mergeItem.mergeItemData.Data.level)
            {
                mergeItem = normalMergeItem[i];
            }
        }

        return mergeItem;
    }

    public override string GetViewName()
    {
        return "MainView";
    }

    #region 广告中心

    /// <summary>
    /// 商店是否显示视频广告
    /// </summary>
    /// <param name="isShow"></param>
    public void ShopVideoRewardTitle(bool isShow)
    {
        objVideoReward.SetActive(isShow);
    }

    /// <summary>
    /// 探测中心
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowTreasureReward(bool isShow)
    {
        // The show is logged only when showing. In both cases, tween group 2 is reset and played
        // on the treasure group.
        if (isShow)
        {
            SDKManager.LogEvent("BoxShow");
        }

        groupTreasure.SetActive(isShow);
        var tweenElement = ViewTools.ResetTweenElement(null, groupTreasure.transform);
        ViewTools.PlayTweenElement(tweenElement, groupTreasure.transform, EnumType.TweentriggerType._selected, 2);
    }

    /// <summary>
    /// Plays tween group 1 now and group 3 27 seconds later. The stored coroutine lets
    /// TreasureTween3 or a click cancel the delayed part.
    /// </summary>
    public void TreasureTween1()
    {
        ViewTools.PlayTweenElement(null, groupTreasure.transform, EnumType.TweentriggerType._selected, 1);
        treasureTweenCoroutine = StartCoroutine(YieldTreasureTween2());
    }

    public IEnumerator YieldTreasureTween2()
    {
        yield return new WaitForSeconds(27f);
        ViewTools.PlayTweenElement(null, groupTreasure.transform, EnumType.TweentriggerType._selected, 3);
    }

    public void TreasureTween3()
    {
        // Hides the treasure, clears the treasure flag, sets TreasureRewardCD to 85 and stops any
        // pending delayed tween. OnBtnTreasureClick does the same before opening TreasureBoxView.
        ShowTreasureReward(false);
        GameManager.Instance.isTreasureReward = false;
        GameManager.Instance.TreasureRewardCD = 85;
        if (treasureTweenCoroutine != null)
        {
            StopCoroutine(treasureTweenCoroutine);
            treasureTweenCoroutine = null;
        }
    }

    private void OnBtnTreasureClick()
    {
        ShowTreasureReward(false);
        if (treasureTweenCoroutine != null)
        {
            StopCoroutine(treasureTweenCoroutine);
            treasureTweenCoroutine = null;
        }
        SDKManager.LogEvent("BoxTap");
        SingletonSelf<ViewManager>.GetSingleton().OpenView<TreasureBoxView>("TreasureBoxView");
        GameManager.Instance.isTreasureReward = false;
        GameManager.Instance.TreasureRewardCD = 85;
    }

    #endregion

    /// <summary>
    /// 点击转盘按钮
    /// </summary>
    private void OnBtnTurntableClick()
    {
        SingletonSelf<ViewManager>.GetSingleton().OpenView<TurntableView>("TurntableView");
    }

    /// <summary>
    /// 打开五倍收益动画
    /// </summary>
    public void OpenFiveEarningTween()
    {
        // Turning gold rain off and on again restarts its effect, even if it was already showing.
        effectGoldRain.SetActive(false);
        effectGoldRain.SetActive(true);
        PlaySoundManager.Instance.PlayAudio("double_Speed");
        groupTweenFiveEarning.SetActive(true);
        groupTweenFiveEarningItem.SetActive(true);
        var component = groupTweenFiveEarning.GetComponent<UITweener>();
        component.ResetToBeginning();
        component.PlayForward();
        ViewTools.PlayTweenElement(
            null, groupTweenFiveEarning.transform);
        groupTweenFiveEarningItem.GetComponent<UITweener>().ResetToBeginning();
        groupTweenFiveEarningItem.transform.localPosition = new Vector3(-750f,
            groupTweenFiveEarningItem.transform.localPosition.y, 0.0f);
    }

    /// <summary>
    /// 监听双倍收益动画结束
    /// </summary>
    public void OnDoubleFiveEarningTweenEnd()
    {
        groupTweenFiveEarningItem.SetActive(false);
    }

    /// <summary>
    /// 关闭五倍收益动画
    /// </summary>
    public void CloseFiveEarningTween()
    {
        groupTweenFiveEarning.SetActive(false);
    }

    #region 金色巨龙蛋动画
    /// <summary>
    /// Works like OpenDoubleSpeedTween, with the same sound, for the golden egg groups. The item is
    /// put back at x = -750 before it plays.
    /// </summary>
    public void OpenGoldenDragonTween()
    {
        PlaySoundManager.Instance.PlayAudio("double_Speed");
        groupTweenGoldenDragonEgg.SetActive(true);
        groupTweenGoldenDragonEggItem.SetActive(true);
        var component = groupTweenGoldenDragonEgg.GetComponent<UITweener>();
        component.ResetToBeginning();
        component.PlayForward();
        ViewTools.PlayTweenElement(
            null, groupTweenGoldenDragonEgg.transform);
        groupTweenGoldenDragonEggItem.GetComponent<UITweener>().ResetToBeginning();
        groupTweenGoldenDragonEggItem.transform.localPosition = new Vector3(-750f,
            groupTweenGoldenDragonEggItem.transform.localPosition.y, 0.0f);
    }

    /// <summary>
    /// 监听金色巨龙蛋动画结束
    /// </summary>
    public void OnGoldenDragonTweenEnd()
    {
        groupTweenGoldenDragonEggItem.SetActive(false);
    }

    /// <summary>
    /// 关闭金色巨龙蛋动画
    /// </summary>
    public void CloseGoldenDragonTween()
    {
        groupTweenGoldenDragonEgg.SetActive(false);
    }
    #endregion

    #region goldenbox
    /// <summary>
    /// Uses the same weighted bag method as GetRandomMergeItemLevel, but over the golden range and
    /// rows from the treasure gift module. Weights 60 and 40 over levels 8 and 9 give 60 and 40
    /// entries.
    /// </summary>
    private int GetRandomGoldDragonEggLevel()
    {
        var dataByLevel =
            ModuleManager.GetMergeItemModule().GetDataByLevel(SingletonSelf<PlayerInfo>.GetSingleton()
                .UnLockMaxItemLevel);
        var dragonDataMinLevel = dataByLevel.GetGoldenDragonDataMinLevel;
        var dragonDataMaxLevel = dataByLevel.GetGoldenDragonDataMaxLevel;
        var source = new List<GoldenDragonEggGiftData>();
        var totalWeight = 0;
        var rowPosition = 0;
        for (var level = dragonDataMinLevel; level <= dragonDataMaxLevel; ++level)
        {
            ++rowPosition;
            var giftData = ModuleManager.GetTreasureGiftModule().GetGoldenDragonDataByLevel(rowPosition);
            giftData.Level = level;
            totalWeight += giftData.Data.weight;
            source.Add(giftData);
        }

        var levelBag = new List<int>();
        for (var index = 0; index < source.Count; ++index)
        {
            var weightShare = source[index].Data.weight / (float) totalWeight;
            for (var i = 0; i < (int) (weightShare * 100.0); ++i)
            {
                levelBag.Add(source[index].Level);
            }
        }

        var levels = ViewTools.RandomList(levelBag);
        var levelIndex = Random.Range(0, levels.Count);
        return levels[levelIndex];
    }

    public void CheckDragonQueue()
    {
        // Places at most one queued egg per call, and only when a free cell exists. Golden eggs
        // are taken before normal ones.
        var nullCellItem = GetNullCellItem();
        if (nullCellItem.Count > 0)
        {
            var type = DragonEggType.Normal;
            var isTaken = false;
            if (SingletonSelf<PlayerInfo>.GetSingleton().GoldenDragonEggQueue > 0)
            {
                // This level lookup only decides whether the queue is reduced. The Down request
                // below makes CreateMergeItem draw the level of the new item itself.
                var dataByLevel =
                    ModuleManager.GetMergeItemModule().GetDataByLevel(GetRandomGoldDragonEggLevel());
                if (dataByLevel != null)
                {
                    SingletonSelf<PlayerInfo>.GetSingleton().GoldenDragonEggQueue--;
                    isTaken = true;
                    type = DragonEggType.Golden;
                }
            }
            else if (SingletonSelf<PlayerInfo>.GetSingleton().DragonEggQueue > 0)
            {
                var dataByLevel =
                    ModuleManager.GetMergeItemModule().GetDataByLevel(GetRandomMergeItemLevel());
                if (dataByLevel != null)
                {
                    SingletonSelf<PlayerInfo>.GetSingleton().DragonEggQueue--;
                    isTaken = true;
                    type = DragonEggType.Normal;
                }
            }

            if (isTaken)
            {
                var index = Random.Range(0, nullCellItem.Count);
                object[] objArray = {CreateItemType.Down, type};
                CreateMergeItem(objArray, nullCellItem[index]);
            }
        }
    }
    #endregion
    /// <summary>
    /// 游戏计时器
    /// </summary>
    /// <param name="value"></param>
    private void GameTimer(object value)
    {
        // Runs on each GameTimer event. Gold per second is summed again each time, and the gold
        // rain is hidden once the five-times earning bonus runs out.
        RefreshGoldSecond();
        if (SingletonSelf<PlayerInfo>.GetSingleton().FiveEarningTime == 0 && effectGoldRain.activeSelf)
        {
            effectGoldRain.SetActive(false);
        }

        // The earning tab shows while the five-times bonus runs or the earning addition is above
        // 1. The label adds 5 during the bonus to the addition. For example, an addition of 1.5
        // shows "X6.5" with the bonus and "X1.5" without it.
        if (SingletonSelf<PlayerInfo>.GetSingleton().FiveEarningTime > 0 ||
            SingletonSelf<PlayerInfo>.GetSingleton().EarningAddition > 1f)
        {
            if (!groupEarningTab.activeSelf)
            {
                groupEarningTab.SetActive(true);
            }

            var earningMultiple = 0f;
            if (SingletonSelf<PlayerInfo>.GetSingleton().FiveEarningTime > 0)
            {
                earningMultiple += 5f;
            }

            lblEarningVlaue.text = "X" + (earningMultiple + SingletonSelf<PlayerInfo>.GetSingleton().EarningAddition);
        }
        else if (groupEarningTab.activeSelf)
        {
            groupEarningTab.SetActive(false);
        }

        // The popup label shows the remaining time before this tick's decrement.
        if (SingletonSelf<PlayerInfo>.GetSingleton().DiscountPopupTime > 0)
        {
            lblDiscountPopupTime.text =
                ViewTools.TimeToString(out var _, out var _, out var _,
                    SingletonSelf<PlayerInfo>.GetSingleton().DiscountPopupTime);
        }

        RefreshDoubleSpeedTime();
        // DiscountPopupTime goes down by one per timer tick. The popup icon stays shown while
        // DiscountPopupView is not open. At zero, the popup data is cleared and the icon is hidden
        // without tweens.
        if (SingletonSelf<PlayerInfo>.GetSingleton().DiscountPopupTime > 0)
        {
            SingletonSelf<PlayerInfo>.GetSingleton().DiscountPopupTime--;
            if (SingletonSelf<ViewManager>.GetSingleton().GetView<DiscountPopupView>("DiscountPopupView") == null ||
                !SingletonSelf<ViewManager>.GetSingleton().GetView<DiscountPopupView>("DiscountPopupView").gameObject
                    .activeSelf)
            {
                ShowDiscountPopup(true, false);
            }
        }
        else
        {
            if (SingletonSelf<PlayerInfo>.GetSingleton().DiscountPopupData != null)
            {
                SingletonSelf<PlayerInfo>.GetSingleton().DiscountPopupData = null;
            }

            ShowDiscountPopup(false, false);
        }
    }

    #region 等级奖励

    /// <summary>
    /// 设置等级奖励
    /// </summary>
    public void SetLevelUpRewardItem(LevelUpRewardType[] type, int[] value)
    {
        // Both arrays need at least two entries. Slot 0 is always filled from index 0 and slot 1
        // from index 1.
        groupLevelUpReward.SetActive(true);
        RefreshLevelUpRewardItem(0, type[0], value[0]);
        RefreshLevelUpRewardItem(1, type[1], value[1]);
    }

    /// <summary>
    /// 刷新等等级奖励节点
    /// </summary>
    private void RefreshLevelUpRewardItem(int index, LevelUpRewardType type, int value)
    {
        // Only cell and runway unlocks fly. Any other type hides that slot.
        if (type == LevelUpRewardType.CellUnLock || type == LevelUpRewardType.RunwayUnLock)
        {
            rewardItemArray[index].gameObject.SetActive(true);
            rewardItemArray[index].RefreshItem(type, value);

            var tweenPosition = rewardItemArray[index].GetComponent<TweenPosition>();
            var tweenScale = rewardItemArray[index].GetComponent<TweenScale>();
            tweenScale.ResetToBeginning();
            tweenPosition.from = rewardItemStartPosArray[index];
            Transform target = null;
            if (type == LevelUpRewardType.CellUnLock)
            {
                target = newUnLockCell.transform;
            }
            else
            {
                // A runway reward flies to the newest icon, at index RunwayCount - 1.
                target = listRunwayIcon[SingletonSelf<PlayerInfo>.GetSingleton().RunwayCount - 1].transform;
            }

            // The helper turns the target's position into groupLevelUpReward's local space. It
            // takes the target's local position under the target's parent, and setting
            // transform.parent keeps that world position under the reward group. The helper is
            // destroyed once its local position has been read.
            var targetPoint = new GameObject();
            targetPoint.transform.parent = target.parent;
            targetPoint.transform.localPosition = target.localPosition;
            targetPoint.transform.parent = groupLevelUpReward.transform;
            tweenPosition.to = targetPoint.transform.localPosition;
            Destroy(targetPoint);
            tweenPosition.ResetToBeginning();
            tweenPosition.PlayForward();
            tweenScale.PlayForward();
            StartCoroutine(YieldUnLock(type, 1f));
        }
        else
        {
            rewardItemArray[index].gameObject.SetActive(false);
        }
    }

    private IEnumerator YieldUnLock(LevelUpRewardType type, float time)
    {
        // Runs after the delay once the reward has flown. It reveals the unlocked cell or runway
        // icon and plays its scale pop. It also hides the level-up reward group on both paths.
        yield return new WaitForSeconds(time);

        TweenScale twn;
        if (type == LevelUpRewardType.CellUnLock)
        {
            // The cell is unlocked and newUnLockCell is cleared here. A CellUnLock reveal that
            // runs with this field null would throw.
            newUnLockCell.IsLock = false;
            twn = newUnLockCell.transform.GetChild(0).GetComponent<TweenScale>();
            newUnLockCell = null;
        }
        else
        {
            lblRunwayCount.text =
                string.Format("{0}/{1}", listMergeRunItem.Count, SingletonSelf<PlayerInfo>.GetSingleton().RunwayCount);
            listRunwayIcon[SingletonSelf<PlayerInfo>.GetSingleton().RunwayCount - 1].gameObject
                .SetActive(true);
            // A TweenScale is added to the runway icon the first time it is needed, scaling from 1
            // to 1.3 with curve TweenArray[1]. Later unlocks of the same icon reuse that
            // component.
            if (listRunwayIcon[SingletonSelf<PlayerInfo>.GetSingleton().RunwayCount - 1]
                    .GetComponent<TweenScale>() == null)
            {
                twn = listRunwayIcon[SingletonSelf<PlayerInfo>.GetSingleton().RunwayCount - 1].gameObject
                    .AddComponent<TweenScale>();
                twn.from = Vector3.one;
                twn.to = new Vector3(1.3f, 1.3f, 1.3f);
                twn.animationCurve = GameManager.Instance.TweenArray[1];
            }
            else
            {
                twn = listRunwayIcon[SingletonSelf<PlayerInfo>.GetSingleton().RunwayCount - 1]
                    .GetComponent<TweenScale>();
            }
        }

        twn.ResetToBeginning();
        twn.PlayForward();
        groupLevelUpReward.SetActive(false);
    }

    #endregion

    private void OnClickSetting()
    {
        SingletonSelf<ViewManager>.GetSingleton().OpenView<SettingView>("SettingView");
    }

    private void OnClickBtnScene1()
    {
        SetSceneState(1);
    }

    private void OnClickBtnScene2()
    {
        SetSceneState(2);
    }

    public void CheckSceneBtn()
    {
        // Button i stands for scene i + 1. It shows only if that scene exists in Scenes, is not
        // the current SceneID and is unlocked.
        for (var i = 0; i < btnScenes.Length; i++)
        {
            if (i >= PlayerPrefsTool.Scenes.Length)
            {
                btnScenes[i].gameObject.SetActive(false);
            }
            else
            {
                btnScenes[i].gameObject.SetActive(i + 1 != PlayerPrefsTool.SceneID
                                                  && GameManager.Instance.IsUnlockScene(PlayerPrefsTool.Scenes[i]));
            }
        }

        // Each visible scene button is set to scale zero and pops in with its TweenScale.
        for (var i = 0; i < btnScenes.Length; i++)
        {
            if (btnScenes[i].gameObject.activeSelf)
            {
                var component = btnScenes[i].GetComponent<TweenScale>();
                btnScenes[i].transform.localScale = Vector3.zero;
                component.ResetToBeginning();
                component.PlayForward();
            }
        }
    }

    private void SetSceneState(int scene)
    {
        // This view is closed before the scene switch starts.
        OnClose();
        GameManager.Instance.GoToScene(scene);
        GameManager.ChangeScene();
    }

    #region 点击钻石

    /// <summary>
    /// 点击兑换钻石
    /// </summary>
    private void OnClickAddDiamon()
    {
        SingletonSelf<ViewManager>.GetSingleton().OpenView<ShopGiftView>("ShopGiftView");
    }

    #endregion

    private void OnFunctionUnLock(object value)
    {
        var function = (Function) value;
        // The open action is kept in ShowFunctionUnLockTweenEvent so other code can show it later.
        // The unlock view opens at once only when neither UnLockNewMergeView nor LevelUpView is
        // active.
        ShowFunctionUnLockTweenEvent = () =>
        {
            SingletonSelf<ViewManager>.GetSingleton().OpenView<FunctionUnLockView>(
                "FunctionUnLockView", function);
        };
        if (SingletonSelf<ViewManager>.GetSingleton().GetView<UnLockNewMergeView>("UnLockNewMergeView") ==
            null ||
            !SingletonSelf<ViewManager>.GetSingleton().GetView<UnLockNewMergeView>("UnLockNewMergeView")
                .gameObject.activeSelf)
        {
            if (SingletonSelf<ViewManager>.GetSingleton().GetView<LevelUpView>("LevelUpView") == null ||
                !SingletonSelf<ViewManager>.GetSingleton().GetView<LevelUpView>("LevelUpView").gameObject
                    .activeSelf)
            {
                SingletonSelf<ViewManager>.GetSingleton().OpenView<FunctionUnLockView>(
                    "FunctionUnLockView", function);
            }
        }

        // The flying icon's end point is set to the button of the unlocked function. Boosts leaves
        // it unchanged, and NewScene uses the first scene button.
        var componentInChildren = groupFunctionUnLock.GetComponentInChildren<TweenPosition>();
        switch (function)
        {
            case Function.Boosts:
                break;
            case Function.Spin:
                componentInChildren.to = btnSpin.transform.localPosition;
                break;
            case Function.Quests:
                componentInChildren.to = btnTask.transform.localPosition;
                break;
            case Function.NewScene:
                componentInChildren.to = btnScenes[0].transform.localPosition;
                break;
            case Function.Rank:
                componentInChildren.to = btnRank.transform.localPosition;
                break;
        }
    }

    public void ShowFunctionUnLockTween(string iconName)
    {
        // The group is hidden again after its TweenPosition's duration, and then button visibility
        // is applied again, so the newly unlocked button appears as the icon lands.
        picFunctionUnLockIcon.spriteName = iconName;
        groupFunctionUnLock.SetActive(true);
        ViewTools.PlayTweenElement(null, groupFunctionUnLock.transform);
        StartCoroutine(YildCloseFunctionUnlock());
    }

    private IEnumerator YildCloseFunctionUnlock()
    {
        var tweenPosition = groupFunctionUnLock.GetComponentInChildren<TweenPosition>();
        yield return new WaitForSeconds(tweenPosition.duration);
        groupFunctionUnLock.SetActive(false);
        CheckFunctionUnlock();
    }

    private void CheckFunctionUnlock()
    {
        // Spin, Quests and Rank buttons show only while their function is unlocked in
        // FunctionsTable.
        btnSpin.gameObject.SetActive(GameManager.Instance.FunctionsTable[Function.Spin].isUnLock);
        btnTask.gameObject.SetActive(GameManager.Instance.FunctionsTable[Function.Quests].isUnLock);
        btnRank.gameObject.SetActive(GameManager.Instance.FunctionsTable[Function.Rank].isUnLock);
    }

    /// <summary>
    /// The payload must be a boxed bool.
    /// </summary>
    private void ShowNewIcon(object value)
    {
        var isShow = (bool) value;
        picNewIcon.gameObject.SetActive(isShow);
    }

    #region 玩家信息
    private void OnBtnCareerClick()
    {
    }
    #endregion
    private void RefreshSceneBtn(object value)
    {
        CheckSceneBtn();
    }

    private void OnAdditionPropChange(object value)
    {
        // Re-tints the active runway icons with the current earning colour and resets which ones
        // show as filled, using the same rule as the end of RefreshRunwayCount.
        var usedIconCount = 0;
        var color = ModuleManager.GetAdditionPropModule().GetNowAdditionPropData(AdditionPropType.Earning).Data.Color;
        for (var i = 0; i < SingletonSelf<PlayerInfo>.GetSingleton().RunwayCount; ++i)
        {
            if (usedIconCount < listMergeRunItem.Count)
            {
                listRunwayIcon[i].color = ViewTools.HexToColor(color);
                listRunwayIcon[i].spriteName = "UI_Icon_20_a";
                ++usedIconCount;
            }
            else
            {
                listRunwayIcon[i].color = ViewTools.HexToColor(color);
                listRunwayIcon[i].spriteName = "UI_Icon_20_b";
            }
        }
    }

    private void OnBtnRankClick()
    {
        SingletonSelf<ViewManager>.GetSingleton().OpenView<RankView>("RankView");
    }

    /// <summary>
    /// 获取所有的物品
    /// </summary>
    /// <returns></returns>
    public List<MergeItem> GetAllMergeItemList()
    {
        // Returns the item in each occupied cell, in grid order, including boxes and items on the
        // runway.
        var mergeItemList = new List<MergeItem>();
        for (var index = 0; index < listCellItem.Count; index++)
        {
            if (listCellItem[index].IsHaveMergeItem())
            {
                mergeItemList.Add(listCellItem[index].GetItem);
            }
        }
        return mergeItemList;
    }

    private void OnBtnDiscountPopupClick()
    {
        SDKManager.LogEvent("Timegift_click");
        SingletonSelf<ViewManager>.GetSingleton().OpenView<DiscountPopupView>("DiscountPopupView");
    }

    public void ShowDiscountPopup(bool isShow, bool isPlayTwn)
    {
        // The tweener list is read before the group's active state changes. The tweens replay only
        // when isPlayTwn is true; GameTimer passes false so the popup does not re-animate every
        // tick.
        var components = groupDiscountPopup.GetComponents<UITweener>();
        groupDiscountPopup.SetActive(isShow);
        if (isPlayTwn)
        {
            for (var i = 0; i < components.Length; i++)
            {
                components[i].ResetToBeginning();
                components[i].PlayForward();
            }
        }
    }

    public void SpintFreeCountChange(object value)
    {
        // The payload must be a boxed int. Any count above zero shows the free-spin badge.
        var freeCount = (int) value;
        if (freeCount > 0)
        {
            objSpinFree.SetActive(true);
        }
        else
        {
            objSpinFree.SetActive(false);
        }
    }

    private void OnBtnUnlockCellClick()
    {
        // This repeats the same below-3 limit that controls the button's visibility, so a click
        // after the third unlock does nothing.
        if (SingletonSelf<PlayerInfo>.GetSingleton().UnlockCellCount < 3)
        {
            SingletonSelf<ViewManager>.GetSingleton().OpenView<UnLockCellView>("UnLockCellView");
        }
    }
}
