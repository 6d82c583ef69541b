/*
 * Tests of the idle finger hint, the lucky bonus and the guide start a game and read the finger's
 * tween under MainView/GroupFinger; where the tween starts shows what the finger points at. Waits
 * move the game's timers, so each test checks the hint before and after its delay, and while a
 * guide step, a popup or the bonus holds it off. The guide tests start without the returning flag,
 * so the steps run from the first. They then check which step is current, which have been played
 * and when input comes back.
 */
using System.Linq;
using Constant;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue "Idle hints, the lucky bonus and the guide"
/// </summary>
public class HintTests : GameTest
{
    private const string Finger = "MainView/GroupFinger/picFinger";

    /// <summary>
    /// The point where the finger's tween starts, used to tell what the hint points at.
    /// </summary>
    private static Vector3 FingerFrom => Find<TweenPosition>(Finger).from;

    #region Idle hints

    [Fact]
    public void AfterThreeIdleSecondsTheFingerPointsAtQuickBuyAndATapHidesIt()
    {
        StartReturning();
        Run("wait 2");
        Assert.False(IsShown(Finger));

        Run("wait 1");
        // There is no finger after two idle seconds, and one appears after the third.
        Assert.True(IsShown(Finger));
        // With gold enough to buy, it points at quick buy and moves up to y -400.
        Assert.Equal((-22f, -452f), (FingerFrom.x, FingerFrom.y));
        Assert.Equal(-400f, Find<TweenPosition>(Finger).to.y);

        // A tap anywhere, here on the level badge, hides it within a second.
        Run("click MainView/GroupPlayerInfo/picLevelBg", "wait 1");
        Assert.False(IsShown(Finger));
    }

    [Fact]
    public void UpToLevelFiveTheHintFollowsTheGoldAndTheEmptyCells()
    {
        StartReturning();
        Player.Gold = 99;
        Run("wait 3");
        // Short of the quick-buy price, it points at (-140, -446) instead.
        Assert.Equal((-140f, -446f), (FingerFrom.x, FingerFrom.y));

        Run("send OnChangeFingerState");
        Assert.False(IsShown(Finger));
        // Eleven items fill the cells: all level 1, but a level 3 in cell 6. The finger then runs
        // from cell 6 to the runway entrance.
        for (var i = 0; i < 11; i++)
        {
            Put(i, i == 6 ? 3 : 1);
        }

        Run("wait 1");
        Assert.Equal(Cell(6).transform.localPosition.x, FingerFrom.x);
        Assert.Equal(Find<Transform>("MainView/GroupRunway/Enter").localPosition, Find<TweenPosition>(Finger).to);
    }

    [Fact]
    public void AtLevelsSixAndSevenTheShopHintWaitsFiveSecondsAndFromEightItDoesNot()
    {
        PlayerPrefs.SetInt(PlayerPrefsTool.Player_UnLockMaxItemLevel, 7);
        StartReturning();
        Player.Gold = 2000;
        Run("wait 3");
        Assert.False(IsShown(Finger));
        Run("wait 1");
        // With item level 7 and 2000 gold, the hint is not up after three seconds but is one
        // second later, at (186, -448).
        Assert.Equal((186f, -448f), (FingerFrom.x, FingerFrom.y));

        PlayerPrefs.SetInt(PlayerPrefsTool.Player_UnLockMaxItemLevel, 8);
        Restart();
        Run("wait 3");
        // At level 8 the finger shows after three seconds again.
        Assert.True(IsShown(Finger));
    }

    [Fact]
    public void NoHintWhileAGuideStepOrAPopupIsOpen()
    {
        StartReturning();
        Game.guideView.StartGuide(6);
        Run("wait 4");
        // An open guide step keeps the finger away past its delay, and an open popup does the
        // same.
        Assert.False(IsShown(Finger));

        Game.guideView.CloseGuide(6);
        SingletonSelf<ViewManager>.GetSingleton().OpenView<RewardView>("RewardView");
        Run("wait 1");
        Assert.False(IsShown(Finger));

        Run("click RewardView/btnClose", "wait 4");
        Assert.True(IsShown(Finger));
    }

    #endregion

    [Fact]
    public void TheLuckyBonusPaysThirtySecondsOfTheHighestItemAndBlocksHintsUntilCollected()
    {
        PlayerPrefs.SetInt(PlayerPrefsTool.Player_UnLockMaxItemLevel, 6);
        StartReturning();
        Player.Gold = 0;
        var shown = Run("wait 4", "show");

        // With level 6 the highest and no gold, four idle seconds bring the lucky bonus instead of
        // the finger: 3600 gold for thirty seconds, 120 a second.
        Assert.Contains("OffLineRewardView/lblTitle: LUCKY BONUS", shown);
        Assert.Contains("OffLineRewardView/lblGold: 3600", shown);
        Assert.False(IsShown(Finger));
        Assert.NotEqual("", PlayerPrefs.GetString(PlayerPrefsTool.Gudie_Reward_Time));

        Run("wait 5");
        // The finger stays away while the bonus is open.
        Assert.False(IsShown(Finger));
        Run("click OffLineRewardView/btnCollect");
        Assert.Equal(3600, Player.Gold);

        // ten seconds into the cooldown (Unix time, which frames do not move), the turntable hint shows
        PlayerPrefs.SetString(PlayerPrefsTool.Gudie_Reward_Time, (Game.GetTimeForScend() - 10).ToString());
        Run("wait 5");
        Assert.Equal((-140f, -446f), (FingerFrom.x, FingerFrom.y));
    }

    #region Guide

    [Fact]
    public void TheMergeOfStepThreeStartsStepFourWhoseRunwayDropTurnsInputOffUntilStepFive()
    {
        Start();
        // The two guided buys fill cells 0 and 1, and their merge plays step 3.
        Run("click MainView/GroupBottom/BtnQuickBuy", "click MainView/GroupBottom/BtnQuickBuy", "drag cell:0 cell:1");
        Assert.True(Game.guideView.GetUserGuide(3).IsPlay);
        Assert.Equal(4, Game.guideView.NowGuideID);

        Run("click UnLockNewMergeView/btnClose", "drag cell:1 MainView/GroupRunway/Enter");
        Assert.True(Game.guideView.GetUserGuide(4).IsPlay);
        // Dropping the item on the runway plays step 4 and turns the UI camera off, so a quick-buy
        // click adds no item.
        Assert.False(Game.uicamera.enabled);
        Run("click MainView/GroupBottom/BtnQuickBuy");
        Assert.Single(Main.GetAllMergeItemList());

        Run("wait 2");
        Assert.True(Game.uicamera.enabled);
        // Two seconds later input is back and step 5 is current.
        Assert.Equal(5, Game.guideView.NowGuideID);
    }

    [Fact]
    public void AStartAfterStepOneMarksEveryStepPlayedAndGivesTheLevelRewardOnce()
    {
        PlayerPrefs.SetInt(PlayerPrefsTool.Player_Level, GameConfigSelf.Player_Level_Reward);
        StartReturning();
        Assert.All(Game.guideView.listGuide, guide => Assert.True(guide.IsPlay));
        Assert.True(PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.GuideFinish));
        // A start past step 1 marks every step played and saves the guide as finished. At the
        // level-reward level it also adds the reward's diamonds to the starting 10, and a restart
        // does not pay them again.
        Assert.Equal(10 + GameConfigSelf.Player_Level_Reward_Diamon, Player.Diamonds);

        Restart();
        Assert.Equal(10 + GameConfigSelf.Player_Level_Reward_Diamon, Player.Diamonds);
    }

    [Fact]
    public void OfflineEarningsAndTheTurntableRewardWaitForTheGuide()
    {
        PlayerPrefs.SetInt(PlayerPrefsTool.Player_Turntable_RewardID, 4);
        PlayerPrefs.SetString(PlayerPrefsTool.Player_ScendGold, "10");
        PlayerPrefs.SetString(PlayerPrefsTool.Application_Quit_Time, "1");
        Start();

        Assert.Equal(10, Player.Diamonds);
        Assert.Equal(500, Player.Gold);
        Assert.False(OffLineRewardView.isOpen);
        // A start still in the guide pays neither the old absence nor the turntable reward, and
        // the reward id is kept.
        Assert.Equal(4, PlayerPrefs.GetInt(PlayerPrefsTool.Player_Turntable_RewardID));
    }

    #endregion
}
