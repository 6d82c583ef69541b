/*
 * Tests of the economy drive a started game through the text commands of GameTest (click, drag,
 * wait, send, call, show), then read PlayerInfo, PlayerPrefs, the last sound and UI components
 * found under the UI root. Most tests start as a returning player so the guide does not take the
 * first clicks, while those calling Start alone play the guide from its first step. Items are
 * placed with Put, which runs the game's own item creation, and waits move the game's timers. The
 * expected values follow from a start of 500 gold and 10 diamonds. Each test has its own
 * PlayerPrefs file, so a value set before the start is what the game reads as saved.
 */
using System;
using System.Linq;
using Constant;
using EnumType;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue "The economy": quick buy, merge, level-up, sell, runway, eggs, labels, timer, offline
/// earnings and the turntable reward
/// </summary>
public class EconomyTests : GameTest
{
    private const string QuickBuy = "click MainView/GroupBottom/BtnQuickBuy";

    #region Quick buy

    [Fact]
    public void QuickBuyChargesThePricePlacesTheItemAndRaisesThePrice()
    {
        StartReturning();
        Run(QuickBuy);

        // The first buy costs 100 of the starting 500, and the grid then holds exactly one item,
        // of id 1.
        Assert.Equal(400, Player.Gold);
        Assert.Equal(1, Main.GetAllMergeItemList().Single().mergeItemData.Data.id);
        // Buys are counted per item id, under the key with the id appended.
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsTool.Shop_BuyCount + 1));
        // The next price, 110, shows on the button.
        var shown = Run("wait 0.125", "show");
        Assert.Contains("BtnQuickBuy/lblMoney: 110", shown);
        // a spend is shown at once, with no count from the old amount
        Assert.Contains("lblGoldValue: 400", shown);
        Assert.Equal("buy_Dragon", Sound);
    }

    [Fact]
    public void QuickBuyShortOfGoldIsGreyedAndOnlyClicks()
    {
        StartReturning();
        // 99 is one short of the first price of 100.
        Player.Gold = 99;
        Run(QuickBuy);

        // The greyed button still takes the click, but the gold and grid stay as they were and
        // only the click sound plays.
        Assert.False(Find<UIButton>("MainView/GroupBottom/BtnQuickBuy").isEnabled);
        Assert.Equal(99, Player.Gold);
        Assert.Empty(Main.GetAllMergeItemList());
        Assert.Equal("click_Btn", Sound);
    }

    [Fact]
    public void QuickBuyWithNoEmptyCellShowsATipAndChargesNothing()
    {
        StartReturning();
        // Every one of the AllCellCount cells is filled, leaving no place for the buy.
        for (var i = 0; i < Player.AllCellCount; i++)
        {
            Put(i, 1);
        }

        Assert.Contains("TipsView/lblTips: No More Position", Run(QuickBuy, "show"));
        Assert.Equal(500, Player.Gold);
        // The tip is gone within two seconds.
        Run("wait 2");
        Assert.False(IsShown("TipsView"));
    }

    [Fact]
    public void GuideStepsOneAndTwoBuyIntoTheFirstTwoCells()
    {
        // Without the returning flag the guide runs from step 1, and each guided buy moves it on a
        // step.
        Start();
        Run(QuickBuy);
        Assert.True(Cell(0).IsHaveMergeItem());
        Assert.Equal(2, Game.guideView.NowGuideID);

        Run(QuickBuy);
        Assert.True(Cell(1).IsHaveMergeItem());
        Assert.Equal(3, Game.guideView.NowGuideID);
        // Two buys cost 100 then 110: 500 − 100 − 110 = 290.
        Assert.Equal(290, Player.Gold);
    }

    #endregion

    #region Merge and level-up

    [Fact]
    public void MergingTwoIdleItemsOfALevelMakesTheNextInTheTargetCell()
    {
        StartReturning();
        Put(0, 1);
        Put(3, 1);
        // The dragged item's cell empties and the merged item lands in the drop cell.
        Run("drag cell:0 cell:3");

        Assert.False(Cell(0).IsHaveMergeItem());
        Assert.Equal(2, Cell(3).GetItem.mergeItemData.Data.level);
        // The merge gives 2 exp and the bar shows 0.4, so level 1 needs 5 exp (2 / 5).
        Assert.Equal(2, Player.NowLevelExp);
        Assert.Equal(0.4f, Find<UISprite>("MainView/GroupPlayerInfo/sliderExp/picSliderFg").fillAmount, 3);
        // The grid is saved at once: cells 0 to 2 save as 0 and the fourth entry holds the new
        // item.
        Assert.StartsWith("0;0;0;1,2,0;", SavedGrid);
        // Level 2 is a new highest level, so it is recorded and the new-item screen opens.
        Assert.Equal(2, Player.UnLockMaxItemLevel);
        Assert.True(IsShown("UnLockNewMergeView"));
    }

    [Fact]
    public void ANewHighestLevelRefreshesTheQuickBuyItem()
    {
        StartReturning();
        Put(0, 6);
        Put(1, 6);
        // Two level-6 items make level 7, and the quick buy then offers icon UI_Dragon_02 at 300.
        Run("drag cell:0 cell:1");

        Assert.Equal(7, Player.UnLockMaxItemLevel);
        Assert.Equal("UI_Dragon_02", Find<UISprite>("MainView/GroupBottom/BtnQuickBuy/picIcon").spriteName);
        Assert.Equal("300", Find<UILabel>("MainView/GroupBottom/BtnQuickBuy/lblMoney").text);
    }

    [Fact]
    public void DragsThatCannotMergeLeaveTheItems()
    {
        StartReturning();
        Put(0, 1);
        Put(1, 2);
        Put(2, 1);
        // A boxed item, which the drags below can neither merge into nor merge from.
        Put(3, 1).IsBox = true;
        Put(4, 15);
        Put(5, 15);
        Cell(6).IsLock = true;
        // In turn: different levels, a boxed target, two level-15 items, and a locked target cell.
        Run("drag cell:0 cell:1", "drag cell:0 cell:3", "drag cell:4 cell:5", "drag cell:0 cell:6");
        // Cell 2 goes onto the runway, so its twin in cell 0 cannot merge with it while it runs;
        // then the boxed item is dragged as the source.
        Run("drag cell:2 MainView/GroupRunway/Enter", "drag cell:0 cell:2", "drag cell:3 cell:0");

        // Every level is unchanged and nothing moved into the locked cell.
        Assert.Equal(new[] {1, 2, 1, 1, 15, 15}, Enumerable.Range(0, 6).Select(i => Cell(i).GetItem.mergeItemData.Data.level));
        Assert.False(Cell(6).IsHaveMergeItem());
    }

    [Fact]
    public void DraggingHighlightsSameLevelIdleItemsAndTheDeleteIcon()
    {
        StartReturning();
        Put(0, 1);
        Put(1, 1);
        Put(2, 2);
        Put(3, 1).IsBox = true;
        // The drag-start message goes straight to the item's object, so the highlights can be read
        // before any drop.
        Cell(0).GetItem.gameObject.SendMessage("OnDragStart");

        // Only cell 1 is lit; the dragged item's own cell, the level-2 item and the boxed level-1
        // item are not.
        Assert.Equal(new[] {false, true, false, false}, Enumerable.Range(0, 4).Select(i => Cell(i).transform.Find("picHight").gameObject.activeSelf));
        Assert.Equal(1.2f, Find<UISprite>("MainView/GroupBottom/picDelete").transform.localScale.x);

        Cell(0).GetItem.gameObject.SendMessage("OnDragEnd");
        Assert.False(Cell(1).transform.Find("picHight").gameObject.activeSelf);
        // Drag end clears the highlight and leaves the sell icon at alpha 0.7.
        Assert.Equal(0.7f, Find<UISprite>("MainView/GroupBottom/picDelete").alpha);
    }

    [Fact]
    public void ReachingMaxLevelExpLevelsUpCarriesTheRestAndPaysTheLevelRewards()
    {
        // Level 2 is already unlocked, so the merge result is not new and no new-item screen holds
        // the level-up back, unlike the next test.
        PlayerPrefs.SetInt(PlayerPrefsTool.Player_UnLockMaxItemLevel, 2);
        StartReturning();
        Player.NowLevelExp = 4;
        Put(0, 1);
        Put(1, 1);
        // 4 exp plus the merge's 2 is 6, one past level 1's 5.
        var shown = Run("drag cell:0 cell:1", "wait 1", "show");

        Assert.Equal(2, Player.Level);
        Assert.Equal(1, Player.NowLevelExp);
        Assert.Contains("lblLevelValue: 2", shown);
        // The leftover 1 exp fills the bar to 0.1, so level 2 needs 10.
        Assert.Equal(0.1f, Find<UISprite>("MainView/GroupPlayerInfo/sliderExp/picSliderFg").fillAmount, 3);
        Assert.True(IsShown("LevelUpView"));
        // The level reward adds 400 gold to 500 and 2 diamonds to the starting 10.
        Assert.Equal(900, Player.Gold);
        Assert.Equal(12, Player.Diamonds);
    }

    [Fact]
    public void ALevelUpAndItsUnlockWaitForTheNewItemScreenOfTheSameMergeAndShowOnce()
    {
        StartReturning();
        // 3 exp plus the merge's 2 reaches level 1's 5 exactly, and level 2 is also a new item
        // level here.
        Player.NowLevelExp = 3;
        Put(0, 1);
        Put(1, 1);

        // Only the new-item screen opens first; the level is already 2, but its 400 gold is not
        // yet paid.
        Assert.Equal("open: MainView UnLockNewMergeView", Run("drag cell:0 cell:1", "show").Split('\n')[0]);
        Assert.Equal(2, Player.Level);
        Assert.Equal(500, Player.Gold);

        // Closing it brings up the unlock of Boosts and the level-up screen, and the reward is
        // then paid.
        Assert.Contains("FunctionUnLockView/lblFunction: Boosts", Run("click UnLockNewMergeView/btnClose", "show"));
        Assert.True(IsShown("LevelUpView"));
        Assert.Equal(900, Player.Gold);
        Run("click FunctionUnLockView/btnClose", "click LevelUpView/btnClose");
        Assert.False(IsShown("FunctionUnLockView"));
    }

    [Fact]
    public void ExpCarriesOverAcrossSeveralLevels()
    {
        StartReturning();
        var levels = 0;
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnPlayerLevelUp, value => levels++);
        // 22 exp: 5 clears level 1, 10 clears level 2 and 7 stays at level 3, so the one set fires
        // two level-ups.
        Player.NowLevelExp = 5 + 10 + 7;

        Assert.Equal(3, Player.Level);
        Assert.Equal(7, Player.NowLevelExp);
        Assert.Equal(2, levels);
    }

    #endregion

    #region Sell and runway

    [Fact]
    public void SellingPaysTheItemsValueAndSaves()
    {
        StartReturning();
        Put(0, 3);
        Run("drag cell:0 MainView/GroupBottom/picDelete");

        // A level-3 item sold on the delete icon pays 160: 500 + 160 = 660, all counted as
        // earnings.
        Assert.Equal(660, Player.Gold);
        Assert.Equal(160, Player.TotalEarnings);
        Assert.False(Cell(0).IsHaveMergeItem());
        Assert.StartsWith("0;", SavedGrid);
    }

    [Fact]
    public void TheRunwayTakesItemsUpToItsCountEarnsEachLapAndSendsThemBack()
    {
        StartReturning();
        // Five level-2 items are sent in turn, but the runway takes four, so the fifth stays idle
        // in cell 4.
        for (var i = 0; i < 5; i++)
        {
            Put(i, 2);
            Run($"drag cell:{i} MainView/GroupRunway/Enter");
        }

        var shown = Run("show");
        Assert.Contains("lblRunwayCount: 4/4", shown);
        // Four level-2 items earn 12 a second in all, 3 each.
        Assert.Contains("lblGoldSecond: 12/sec", shown);
        Assert.Contains("Grid/picRunWay7 [UI_Icon_20_a]", shown);
        Assert.False(Cell(4).GetItem.IsRunState);

        Run("wait 4");
        // Four seconds pay 4 × 12 = 48.
        Assert.Equal(500 + 4 * 12, Player.Gold);
        Assert.Equal("+12", Find<UILabel>("MainView/GroupRunway/End/AddGoldPrompt/lblText").text);

        // Tapping a running item calls it back; half a second later three items run and the runway
        // sprite has switched from its _a to its _b name.
        Run("click cell:0", "wait 0.5");
        Assert.False(Cell(0).GetItem.IsRunState);
        Assert.Equal(3, Main.GetComponentsInChildren<MergeRunItem>().Length);
        Assert.Contains("Grid/picRunWay7 [UI_Icon_20_b]", Run("show"));
    }

    [Fact]
    public void ALapPaysTheEarningAdditionPlusFiveWhileFiveFoldAndDoubleSpeedHalvesIt()
    {
        // The test expects level 2 of the earning addition to count as 1.5.
        PlayerPrefs.SetInt(PlayerPrefsTool.AdditionProp_Level + AdditionPropType.Earning, 2);
        StartReturning();
        Player.FiveEarningTime = 10;
        Player.DoubleSpeedTime = 10;
        Put(0, 1);
        Run("drag cell:0 MainView/GroupRunway/Enter", "wait 2");

        // A level-1 item earns 1 a lap, and five-fold adds 5 to the 1.5. Double speed fits 4 laps
        // in the two seconds: 500 + 1 × 4 × 6.5 = 526.
        Assert.Equal(500 + 1 * 4 * (1.5 + 5), Player.Gold);
    }

    #endregion

    #region Eggs

    [Fact]
    public void AnEggDropsBoxedIntoAnEmptyCellAndATapOpensIt()
    {
        StartReturning();
        // The event asks for a normal egg by the Down path, and it lands in an empty cell as a
        // boxed level-1 item.
        Run("send CreateMergeItem CreateItemType.Down DragonEggType.Normal");
        var egg = Main.GetAllMergeItemList().Single();

        Assert.True(egg.IsBox);
        Assert.Equal(1, egg.mergeItemData.Data.level);
        // After two seconds a tap on the egg's cell opens the box and shows the level-1 icon.
        Run("wait 2", "click cell:" + egg.GetCellItem.CellIndex);
        Assert.False(egg.IsBox);
        Assert.Equal("UI_Dragon_01", egg.transform.Find("picIcon").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void EggLevelsComeFromTheWeightRowsOfTheHighestLevelsRange()
    {
        // With level 8 the highest unlocked, every egg must come out between levels 3 and 5.
        PlayerPrefs.SetInt(PlayerPrefsTool.Player_UnLockMaxItemLevel, 8);
        StartReturning();
        for (var i = 0; i < 6; i++)
        {
            Run("send CreateMergeItem CreateItemType.Down DragonEggType.Normal");
        }

        Player.GoldenDragonEggQueue = 6;
        // Six queued golden eggs are placed by the timer over the six waited seconds.
        Run("wait 6");
        var eggs = Main.GetAllMergeItemList().ToLookup(item => item.transform.Find("picIcon").GetComponent<UISprite>().spriteName,
            item => item.mergeItemData.Data.level);
        Assert.Equal(6, eggs["UI_Box"].Count());
        Assert.Equal(6, eggs["UI_Box_Golden"].Count());
        // A golden egg is made by the same Down path, so its level is drawn from the same rows
        Assert.All(eggs.SelectMany(group => group), level => Assert.InRange(level, 3, 5));
    }

    [Fact]
    public void WithTheGridFullEggsQueueAndTheTimerPlacesThemGoldenFirst()
    {
        StartReturning();
        // Twelve items leave the normal egg sent next without a cell.
        for (var i = 0; i < 12; i++)
        {
            Put(i, 1);
        }

        Run("send CreateMergeItem CreateItemType.Down DragonEggType.Normal");
        Player.GoldenDragonEggQueue = 1;
        // The normal egg waits in its queue, with a golden one queued beside it.
        Assert.Equal(1, Player.DragonEggQueue);

        // Selling frees cell 0, and within a second the golden egg takes it ahead of the normal
        // one.
        Run("drag cell:0 MainView/GroupBottom/picDelete", "wait 1");
        Assert.Equal("UI_Box_Golden", Cell(0).GetItem.transform.Find("picIcon").GetComponent<UISprite>().spriteName);
        Assert.Equal(0, Player.GoldenDragonEggQueue);

        // Freeing cell 1 then places the normal egg and empties its queue.
        Run("drag cell:1 MainView/GroupBottom/picDelete", "wait 1");
        Assert.True(Cell(1).GetItem.IsBox);
        Assert.Equal(0, Player.DragonEggQueue);
    }

    #endregion

    #region Labels and timer

    [Fact]
    public void GoldDiamondsAndExpReachTheirLabels()
    {
        StartReturning();
        Player.Gold = 1234;
        Player.Diamonds = 33;
        Player.NowLevelExp = 1;
        // Values set straight on PlayerInfo reach the labels within a second; 1 exp of level 1's 5
        // fills the bar to 0.2.
        var shown = Run("wait 1", "show");

        Assert.Contains("lblGoldValue: 1234", shown);
        Assert.Contains("lblDiamondsValue: 33", shown);
        Assert.Equal(0.2f, Find<UISprite>("MainView/GroupPlayerInfo/sliderExp/picSliderFg").fillAmount, 3);
    }

    [Fact]
    public void TheTimerCountsBoostsDownAndShowsThem()
    {
        StartReturning();
        Player.DoubleSpeedTime = 62;
        Player.FiveEarningTime = 2;
        Player.DiscountPopupTime = 2;
        var shown = Run("call OpenFiveEarningTween", "wait 1", "show");

        // 62 seconds less the one waited shows as 01:01.
        Assert.Contains("BtnDoubleSpeed: 01:01", shown);
        Assert.Contains("lblSpeedValue: X2.00", shown);
        // Five-fold earning shows as X6 while it runs.
        Assert.Contains("lblEarningValue: X6", shown);
        Assert.Contains("GroupDiscountPopup/lblTime: 00:00:02", shown);
        Assert.True(IsShown("MainView/GroupEffect/Effect_GoldRain"));

        // Two more seconds use up FiveEarningTime's 2, so the earning label, the gold rain and the
        // discount popup are gone.
        shown = Run("wait 2", "show");
        Assert.Equal(0, Player.FiveEarningTime);
        Assert.DoesNotContain("lblEarningValue", shown);
        Assert.False(IsShown("MainView/GroupEffect/Effect_GoldRain"));
        Assert.False(IsShown("MainView/GroupDiscountPopup"));

        Player.DoubleSpeedTime = 0;
        // With no double speed left, the button reads SPEED×2 and the speed group hides.
        Assert.Contains("BtnDoubleSpeed: SPEED×2", Run("wait 1", "show"));
        Assert.False(IsShown("MainView/GroupEarningTab/GroupSpeed"));
    }

    #endregion

    #region Offline earnings and the turntable reward

    /// <summary>
    /// Starts as a returning player who quit that many seconds ago. The start reads the clock a moment
    /// later, so it may count a few seconds more away: the ones it may add, from 0 to the seconds the
    /// clock turned during the start, are returned.
    /// </summary>
    private int[] StartAway(long seconds, double scendGold)
    {
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // ScendGold is saved as text and is the gold each second of absence pays.
        PlayerPrefs.SetString(PlayerPrefsTool.Player_ScendGold, scendGold.ToString());
        PlayerPrefs.SetString(PlayerPrefsTool.Application_Quit_Time, (now - seconds).ToString());
        StartReturning();
        return Enumerable.Range(0, (int) (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - now) + 1).ToArray();
    }

    [Fact]
    public void ALongAbsenceOpensTheOfflineEarningsInBandsAndCollectingPaysThem()
    {
        var late = StartAway(3 * 3600, 10);
        // At 10 a second: 2 × 3600 × 10 = 72000, plus 3600 × 5 = 18000 for the third hour.
        var paid = double.Parse(Find<UILabel>("OffLineRewardView/lblGold").text);
        // 72000 for the first two hours, then 5 a second
        Assert.Contains(late, second => paid == 90000 + 5 * second);

        Run("click OffLineRewardView/btnCollect");
        // The shown amount goes into both gold and total earnings.
        Assert.Equal(500 + paid, Player.Gold);
        Assert.Equal(paid, Player.TotalEarnings);
        Assert.False(OffLineRewardView.isOpen);
        Assert.True(IsShown("MainView/GroupEffect/AddCurrencyTween"));
    }

    [Fact]
    public void OfflineTimeIsCappedAtSixHours()
    {
        StartAway(10 * 3600, 10);
        // Ten hours count as six: 72000 for the first two, then 4 × 3600 × 5 = 72000 more. Late
        // seconds add nothing past the cap, so the amount is exact.
        Assert.Contains("OffLineRewardView/lblGold: 144000", Run("show"));
    }

    [Fact]
    public void AShortAbsencePaysWithoutThePopupAndNoQuitTimePaysNothing()
    {
        var late = StartAway(100, 10);
        var gold = Player.Gold;
        // 100 seconds at 10 a second pay 1000 on the starting 500, straight into gold with no
        // popup.
        Assert.Contains(late, second => gold == 1500 + 10 * second);
        Assert.False(OffLineRewardView.isOpen);

        PlayerPrefs.SetString(PlayerPrefsTool.Application_Quit_Time, "");
        // The returning flag is still saved, so Start acts as a returning player here, and the
        // empty quit time pays nothing.
        Start();
        Assert.Equal(gold, Player.Gold);
    }

    [Fact]
    public void ASceneSwitchCountsAsLeavingSoAnAbsenceIsPaidOnce()
    {
        // The saved player level is set to the level at which the new scene unlocks, so the scene
        // 2 button works.
        PlayerPrefs.SetInt(PlayerPrefsTool.Player_Level, GameConfigSelf.FunctionUnLockLevel[Function.NewScene]);
        StartAway(1000, 10);
        Put(0, 1);
        Run("click OffLineRewardView/btnCollect", "drag cell:0 MainView/GroupRunway/Enter");
        Run("click MainView/Anchor_BottomRight/BtnScene2", "wait 1");

        Assert.Equal(2, PlayerPrefsTool.SceneID);
        // The switch reaches scene 2, and the offline view does not open a second time.
        Assert.False(OffLineRewardView.isOpen);
    }

    [Fact]
    public void APendingTurntableRewardIsAppliedOnceAndCleared()
    {
        // Reward id 1 gives 150 seconds of double speed at the start, and the saved id is cleared.
        PlayerPrefs.SetInt(PlayerPrefsTool.Player_Turntable_RewardID, 1);
        StartReturning();
        // 150 seconds, one of them counted down by the start's first second
        Assert.Equal(149, Player.DoubleSpeedTime);
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsTool.Player_Turntable_RewardID));

        Put(0, 3);
        PlayerPrefs.SetInt(PlayerPrefsTool.Player_Turntable_RewardID, 5);
        Restart();
        // With a level-3 item on the grid, reward id 5 on the next start pays 8 × 900 gold.
        Assert.Equal(500 + 8 * 900, Player.Gold);

        PlayerPrefs.SetInt(PlayerPrefsTool.Player_Turntable_RewardID, 9);
        Restart();
        // Id 9 changes no gold, but it is still cleared.
        Assert.Equal(500 + 8 * 900, Player.Gold);
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsTool.Player_Turntable_RewardID));
    }

    #endregion
}
