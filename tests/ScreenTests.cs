/*
 * Drives the game's main screen through text commands given to Run, such as click, wait, send,
 * call and show. Each test checks the result in the shown text, the event log, PlayerPrefs or the
 * state of the game and its widgets. Saved PlayerPrefs values are written before StartReturning,
 * so the start reads them. Player fields are set after the start, and the tests expect the screens
 * to follow those changes. Several tests step the game with fixed wait counts, so their timings
 * depend on how many waits each countdown or tween takes.
 */
using System.Linq;
using Constant;
using EnumType;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue "Screens, unlocks, scenes, treasure box, quests and the boost animations"
/// </summary>
public class ScreenTests : GameTest
{
    /// <summary>
    /// Path of the treasure-box group, shared by the two treasure tests for IsShown and Find.
    /// </summary>
    private const string Treasure = "MainView/GroupTreasure";

    [Fact]
    public void TheButtonsOpenTheirScreensAndLogTheirEvents()
    {
        PlayerPrefs.SetInt(PlayerPrefsTool.Player_Level, 6);
        StartReturning();
        // The discount timer is set before the one-step wait, so the discount popup group has its
        // time in place when its button is clicked below.
        Player.DiscountPopupTime = 100;
        Run("wait 1");
        var buttons = new[]
        {
            ("GroupBottom/BtnShop", "ShopView"), ("GroupBottom/BtnTask", "QuestsView"),
            ("GroupBottom/BtnDoubleSpeed", "DoubleSpeedView"), ("btnSpin", "TurntableView"),
            ("GroupPlayerInfo/picLevelBg/btnSetting", "SettingView"), ("GroupBottom/BtnRank", "RankView"),
            ("GroupPlayerInfo/piclDiamondBg/btnAddDiamon", "ShopGiftView"),
            ("GroupDiscountPopup/GroupDiscountPopup/btnDiscountPopup", "DiscountPopupView"),
            ("GroupCell/btnUnlockCell", "UnLockCellView")
        };
        // Each button is clicked in turn, and its view must be shown right after. The view name is
        // the assertion message, so a failure names the view.
        foreach (var (button, view) in buttons)
        {
            Run("click MainView/" + button);
            Assert.True(IsShown(view), view);
        }

        // Only three of the nine clicks are checked for a logged event.
        Assert.Contains("event: Shop_click", log.ToString());
        Assert.Contains("event: Doublespeed_click", log.ToString());
        Assert.Contains("event: Timegift_click", log.ToString());
    }

    [Fact]
    public void LockedButtonsStayHidden()
    {
        PlayerPrefs.SetInt(PlayerPrefsTool.Player_UnlockCellCount, 3);
        StartReturning();
        // At the default start these buttons are locked, so after clicking all four the main view
        // must still be the first line of "show". The 15 unlocked cells are the 12 of a fresh
        // start (see StartTests) plus the 3 saved before the start.
        Run("click MainView/GroupBottom/BtnTask", "click MainView/btnSpin", "click MainView/GroupBottom/BtnRank",
            "click MainView/GroupCell/btnUnlockCell");

        Assert.Equal("open: MainView", Run("show").Split('\n')[0]);
        Assert.Equal(15, Main.listCellItem.Count(cell => !cell.IsLock));
    }

    [Theory]
    [InlineData("GroupBottom/BtnShop", "ShopView")]
    [InlineData("GroupBottom/BtnTask", "QuestsView")]
    public void GoldStaysOffTheLabelWhileTheShopOrQuestsAreOpenAndComesBackOnClose(string button, string view)
    {
        PlayerPrefs.SetInt(PlayerPrefsTool.Player_Level, 4);
        StartReturning();
        Run("click MainView/" + button);
        // Gold changes while the view is open, but the label keeps its start value of 500 even
        // after a wait.
        Player.Gold = 700;
        Assert.Contains("lblGoldValue: 500", Run("wait 1", "show"));

        // Closing the view pushes the current 700 to the label, and after that the label follows
        // gold again within one wait.
        Run($"click {view}/btnClose");
        Assert.Contains("lblGoldValue: 700", Run("show"));
        Player.Gold = 800;
        Assert.Contains("lblGoldValue: 800", Run("wait 1", "show"));
    }

    [Fact]
    public void AFunctionUnlockOpensItsScreenThenItsIconFliesAndTheButtonShows()
    {
        PlayerPrefs.SetInt(PlayerPrefsTool.Player_Level, 2);
        StartReturning();
        Assert.False(IsShown("MainView/btnSpin"));
        // Reaching 10 experience at level 2 opens the unlock screen for Spin, while the spin
        // button stays hidden.
        Player.NowLevelExp = 10;

        Assert.Contains("FunctionUnLockView/lblFunction: Spin", Run("show"));
        Run("click FunctionUnLockView/btnClose");
        Assert.True(IsShown("MainView/GroupFunctionUnLock"));
        Assert.Equal("UI_Function_Spin", Find<UISprite>("MainView/GroupFunctionUnLock/picIcon").spriteName);
        // After the unlock screen closes, the icon group shows the spin sprite, and its tween ends
        // at btnSpin's local position. One wait later the group hides and the real button shows.
        Assert.Equal(Find<Transform>("MainView/btnSpin").localPosition, Find<TweenPosition>("MainView/GroupFunctionUnLock").to);

        Run("wait 1");
        Assert.False(IsShown("MainView/GroupFunctionUnLock"));
        Assert.True(IsShown("MainView/btnSpin"));
    }

    [Fact]
    public void AFunctionUnlockWaitsWhileTheLevelUpScreenIsShownAndOpensWhenItCloses()
    {
        PlayerPrefs.SetInt(PlayerPrefsTool.Player_Level, 2);
        StartReturning();
        Player.NowLevelExp = 10;
        Run("click FunctionUnLockView/btnClose");
        // Experience of 20 lifts the player to level 4, and the level-up screen holds the Quests
        // unlock back until it closes.
        Player.NowLevelExp = 20;

        Assert.Equal(4, Player.Level);
        Assert.True(IsShown("LevelUpView"));
        Assert.False(IsShown("FunctionUnLockView"));
        Assert.Contains("FunctionUnLockView/lblFunction: Quests", Run("click LevelUpView/btnClose", "show"));
    }

    [Fact]
    public void ASceneButtonSwitchesTheSceneAndItsColours()
    {
        StartReturning();
        Assert.False(IsShown("MainView/Anchor_BottomRight/BtnScene2"));
        Player.Level = GameConfigSelf.FunctionUnLockLevel[Function.NewScene];
        // The send makes the main view recheck its scene buttons after the level change.
        Run("send OnRefreshSceneBtn");
        Assert.True(IsShown("MainView/Anchor_BottomRight/BtnScene2"));
        Assert.False(IsShown("MainView/Anchor_BottomRight/BtnScene1"));

        // Picking scene 2 saves scene ID 2 and paints the background with MainBGColors[1], which
        // is zero-based. It also swaps in the button back to scene 1 and stores a non-empty leave
        // time.
        Run("click MainView/Anchor_BottomRight/BtnScene2", "wait 1");
        Assert.Equal(2, PlayerPrefsTool.SceneID);
        Assert.Equal(GameConfigSelf.MainBGColors[1], Find<UISprite>("MainView/GroupBackGround/picMainBg").color);
        Assert.True(IsShown("MainView/Anchor_BottomRight/BtnScene1"));
        Assert.NotEqual("", PlayerPrefs.GetString(PlayerPrefsTool.Leave_Scene_Time));

        // Once the level drops below the unlock level, a restart returns the player to scene 1.
        Player.Level = 1;
        Restart();
        Assert.Equal(1, PlayerPrefsTool.SceneID);
    }

    [Fact]
    public void TheTreasureBoxShowsAfterItsCountdownAndATapOpensItsScreen()
    {
        StartReturning();
        // The box flag must turn on between the 83rd and 84th wait, and the BoxShow event is
        // logged at the same time.
        Run("wait 83");
        Assert.False(Game.isTreasureReward);
        Run("wait 1");
        Assert.True(Game.isTreasureReward);
        Assert.Contains("event: BoxShow", log.ToString());

        // Tapping the box hides the treasure group, opens its screen, clears the flag and puts the
        // countdown back to 85.
        Run("click MainView/GroupTreasure/Group_Box_Move/Group_Box_Part");
        Assert.False(IsShown(Treasure));
        Assert.True(IsShown("TreasureBoxView"));
        Assert.Equal(85, Game.TreasureRewardCD);
        Assert.False(Game.isTreasureReward);
    }

    [Fact]
    public void TreasureStageThreeFollowsStageOneUnlessTheBoxIsClosed()
    {
        StartReturning();
        var stage3 = Find<TweenScale>(Treasure + "/Stage3");
        stage3.tweenGroup = 3;
        // After TreasureTween1, Stage3 must still be off after 26 waits and on after 27.
        Run("call TreasureTween1", "wait 26");
        Assert.False(stage3.enabled);
        Run("wait 1");
        Assert.True(stage3.enabled);

        // TreasureTween3 straight after a new TreasureTween1 hides the box and resets the
        // countdown. Stage3 then stays off through 28 more waits, so its pending start is dropped.
        Run("wait 2", "call TreasureTween1", "call TreasureTween3");
        Assert.False(IsShown(Treasure));
        Assert.Equal(85, Game.TreasureRewardCD);
        Run("wait 28");
        Assert.False(stage3.enabled);
    }

    [Fact]
    public void ACellUnlockRelocksTheNewestEmptyCellUntilItsAnimationEnds()
    {
        StartReturning();
        Player.UnlockCellCount = 1;
        // Cell 12 is the first cell past the 12 unlocked at start. With the false argument, it
        // stays locked for one wait only.
        Run("send OnCellCountChange false");
        Assert.True(Cell(12).IsLock);
        Run("wait 1");
        Assert.False(Cell(12).IsLock);

        Player.UnlockCellCount = 2;
        // With true, cell 13 stays locked through two waits, until the reward animation runs.
        Run("send OnCellCountChange true", "wait 2");
        Assert.True(Cell(13).IsLock);
        // The first reward item carries the cell unlock and flies to cell 13's world position,
        // measured from the reward group. The second item gets count 0 and stays hidden.
        Run("call SetLevelUpRewardItem LevelUpRewardType.CellUnLock,LevelUpRewardType.2 1,0");
        Assert.Equal(Cell(13).transform.position - Find<Transform>("MainView/GroupLevelUpReward").position,
            Find<TweenPosition>("MainView/GroupLevelUpReward/RewardItem1").to);
        Assert.False(IsShown("MainView/GroupLevelUpReward/RewardItem2"));
        Run("wait 1");
        Assert.False(Cell(13).IsLock);
        Assert.False(IsShown("MainView/GroupLevelUpReward"));
    }

    [Fact]
    public void ARunwayUnlockShowsTheNewIconAfterTheRewardFliesIn()
    {
        StartReturning();
        Player.RunwayCount = 5;
        // The runway count changes to 5, but the sixth icon and the 0/4 label wait for the reward
        // animation.
        Run("send OnRunwayCountChange");
        Assert.False(IsShown("MainView/GroupRunway/Grid/picRunWay6"));
        Assert.Contains("lblRunwayCount: 0/4", Run("show"));

        // The runway unlock is the second reward item and shows +1. One wait later, icon six and
        // 0/5 appear.
        Assert.Contains("RewardItem2/lblValue: +1", Run("call SetLevelUpRewardItem LevelUpRewardType.2,LevelUpRewardType.RunwayUnLock 0,1", "show"));
        Run("wait 1");
        Assert.True(IsShown("MainView/GroupRunway/Grid/picRunWay6"));
        Assert.Contains("lblRunwayCount: 0/5", Run("show"));
    }

    [Fact]
    public void NewItemsCountForQuestsOnceUnlockedButRestoredOnesDoNot()
    {
        PlayerPrefs.SetInt(PlayerPrefsTool.Player_Level, 3);
        StartReturning();
        Put(0, 5);
        // At level 3 a new item adds nothing to the NewItem quest data.
        Assert.Equal(0, QuestsModule.GetAchievementData(QuestsType.NewItem));

        Player.Level = 4;
        // After unlocking at level 4, items restored on restart still count 0 and leave the quest
        // badge off.
        Restart();
        Assert.Equal(0, QuestsModule.GetAchievementData(QuestsType.NewItem));
        Assert.False(Find<UISprite>("MainView/GroupBottom/BtnTask/picNewIcon").gameObject.activeSelf);

        // A new level-5 item placed after the unlock sets the data to 5 and lights the badge.
        Put(1, 5);
        Assert.Equal(5, QuestsModule.GetAchievementData(QuestsType.NewItem));
        Assert.True(IsShown("MainView/GroupBottom/BtnTask/picNewIcon"));
    }

    [Fact]
    public void SmallSignalsReachTheirWidgets()
    {
        PlayerPrefs.SetInt(PlayerPrefsTool.AdditionProp_Level + AdditionPropType.Earning, 2);
        StartReturning();
        Player.TurntableCount = 0;
        // The spin title follows TurntableCount: hidden at 0 and active at 1. The second check
        // reads activeSelf instead of IsShown.
        Assert.False(IsShown("MainView/btnSpin/title"));
        Player.TurntableCount = 1;
        Assert.True(Find<Transform>("MainView/btnSpin/title").gameObject.activeSelf);

        // The icon is painted white first, so the colour check proves that OnAdditionPropChange
        // repaints it for the saved earning level 2.
        Find<UISprite>("MainView/GroupRunway/Grid/picRunWay10").color = Color.white;
        Run("send OnAdditionPropChange");
        Assert.Equal(ViewTools.HexToColor("8FE3FF"), Find<UISprite>("MainView/GroupRunway/Grid/picRunWay10").color);

        Run("wait 1", "send OnGoldTweenPlay");
        Assert.True(Find<UITweener>("MainView/GroupPlayerInfo/Group_Gold").enabled);

        // ShopVideoRewardTitle switches the video icon on the shop button on and off with its
        // argument.
        Run("call ShopVideoRewardTitle true");
        Assert.True(IsShown("MainView/GroupBottom/BtnShop/title/GameObject/picVideo"));
        Run("call ShopVideoRewardTitle false");
        Assert.False(IsShown("MainView/GroupBottom/BtnShop/title/GameObject/picVideo"));
    }

    [Fact]
    public void EachBoostAnimationShowsItsGroupAndItsEndAndCloseHideOnlyIt()
    {
        StartReturning();
        var groups = new[] {"GroupDoubleSpeedAni", "GroupFiveEarningAni", "GroupGoldenDragonEggAni"};
        Run("call OpenDoubleSpeedTween", "call OpenFiveEarningTween", "call OpenGoldenDragonTween");
        Assert.All(groups, group => Assert.True(IsShown($"MainView/{group}/GroupDragon")));

        // The end calls for five-earning and golden-dragon hide only their own dragon groups. The
        // double-speed dragon stays shown.
        Run("call OnDoubleFiveEarningTweenEnd", "call OnGoldenDragonTweenEnd");
        Assert.Equal(new[] {true, false, false}, groups.Select(group => IsShown($"MainView/{group}/GroupDragon")));

        // Closing two animations hides their whole groups and leaves the double-speed group shown.
        Run("call CloseFiveEarningTween", "call CloseGoldenDragonTween");
        Assert.Equal(new[] {true, false, false}, groups.Select(group => IsShown("MainView/" + group)));

        Run("call OnDoubleSpeedDragonTweenEnd", "call CloseDoubleSpeedTween");
        Assert.False(IsShown("MainView/GroupDoubleSpeedAni"));
    }
}
