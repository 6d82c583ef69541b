/*
 * Starts the game and checks the main screen's first state. Then it checks that the grid lasts:
 * each change, and quitting, writes a cell-info string to PlayerPrefs, and a restart rebuilds the
 * cells from it. A click on a screen that is not open reports an error and leaves later clicks
 * working.
 */
using System.Linq;
using Constant;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue "Build and start": the main screen opens, and the grid is saved and restored
/// </summary>
public class StartTests : GameTest
{
    [Fact]
    public void OpenShowsThePlayerTheRunwayQuickBuyAndTheGrid()
    {
        Start();
        var shown = Run("show");

        Assert.Contains("lblName: Player", shown);
        Assert.Contains("lblGoldValue: 500", shown);
        Assert.Contains("lblDiamondsValue: 10", shown);
        Assert.Contains("lblLevelValue: 1", shown);
        Assert.Contains("lblGoldSecond: 0/sec", shown);
        Assert.Contains("lblRunwayCount: 0/4", shown);
        Assert.Contains("BtnQuickBuy/lblMoney: 100", shown);
        // A fresh start shows 4 runway icons and 12 unlocked cells, with cell 14 locked.
        Assert.Equal(4, shown.Split('\n').Count(line => line.Contains("/Grid/picRunWay")));
        Assert.Equal(12, shown.Split('\n').Count(line => line.StartsWith("cell ") && line.Contains("unlocked")));
        Assert.Contains("cell 14: locked, empty", shown);
        Assert.DoesNotContain("Loading", shown);
        Assert.Equal(1, Game.guideView.NowGuideID);
    }

    [Fact]
    public void TheGridIsSavedOnEachChangeAndRestoredOnTheNextStart()
    {
        StartReturning();
        Put(0, 3);
        Put(2, 1);
        Run("drag cell:0 MainView/GroupRunway/Enter");
        // Entries end in ';', one per cell. Cell 0 holds the level-3 item sent to the runway as
        // "1,3,1", cell 1 is empty as "0", and cell 2's idle level-1 item is "1,1,0". Only the
        // first 14 characters are compared.
        Assert.Equal("1,3,1;0;1,1,0;", PlayerPrefs.GetString(PlayerPrefsTool.Player_Cell_Info).Substring(0, 14));

        Restart();
        Assert.Equal(3, Cell(0).GetItem.mergeItemData.Data.level);
        Assert.True(Cell(0).GetItem.IsRunState);
        Assert.Equal(1, Cell(2).GetItem.mergeItemData.Data.level);
        Assert.False(Cell(1).IsHaveMergeItem());
        Assert.Contains("lblRunwayCount: 1/4", Run("show"));
    }

    [Fact]
    public void AClickOnAScreenThatIsNotOpenMakesNothingSoLaterClicksReachTheScreen()
    {
        StartReturning();
        // Merging two level-1 items and then closing that screen must leave the main view first.
        // This shows the failed click left nothing pending.
        Assert.Contains("error: nothing at UnLockNewMergeView/btnClose", Run("click UnLockNewMergeView/btnClose"));
        Put(0, 1);
        Put(1, 1);
        Run("drag cell:0 cell:1", "click UnLockNewMergeView/btnClose");

        Assert.Equal("open: MainView", Run("show").Split('\n')[0]);
    }

    [Fact]
    public void AMoveIsSavedOnQuit()
    {
        StartReturning();
        Put(0, 2);
        Run("drag cell:0 cell:5", "quit");
        // The item moved from cell 0 to cell 5 is written as five empty cells followed by "1,2,0".
        Assert.Equal("0;0;0;0;0;1,2,0;", PlayerPrefs.GetString(PlayerPrefsTool.Player_Cell_Info).Substring(0, 16));
    }
}
