/*
 * Checks the game's pacing rules by seeding PlayerPrefs before Start. It covers how many humans a
 * saved count and last-addition time give at launch and on resume, the cap of ten, and which
 * emptyings of the field open the more-games window.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the game rests on: the humans' catch-up and cap, and when the more-games window opens.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Saved 2 and 35 s away give 2 + 3 = 5, one per whole ten seconds; saved 9 would reach 12 and
    /// is capped at 10. A collected human is replaced within the next ten seconds.
    /// </summary>
    [Theory]
    [InlineData(2, 35, 5)]
    [InlineData(9, 35, 10)]
    public void Humans_OneMoreForEachTenSecondsAwayCappedAtTen(int saved, int secondsAgo, int expected)
    {
        PlayerPrefs.SetInt(Constants.SAVE_SHOW_HUMAN_CNT, saved);
        PlayerPrefs.SetString(Constants.SAVE_LAST_ADD_HUMAN_DT, SavedTime(secondsAgo));
        Start();
        Assert.Equal(expected, Humans.Count);
        Run(10.1f);
        Assert.Equal(System.Math.Min(expected + 1, 10), Humans.Count);
        Collect(Humans[0]);
        Run(10);
        Assert.Equal(System.Math.Min(expected + 1, 10), Humans.Count);
    }

    /// <summary>
    /// The first launch gives 3; 25 s away adds 2, and 300 s would add 30 but stops at 10.
    /// </summary>
    [Theory]
    [InlineData(25, 5)]
    [InlineData(300, 10)]
    public void Humans_CatchUpOnResume(int secondsAway, int expected)
    {
        Start();
        Engine.Pause(true);
        PlayerPrefs.SetString(Constants.SAVE_LAST_ADD_HUMAN_DT, SavedTime(secondsAway));
        Engine.Pause(false);
        Assert.Equal(expected, Humans.Count);
        Assert.Equal(expected, PlayerPrefs.GetInt(Constants.SAVE_SHOW_HUMAN_CNT));
    }

    [Fact]
    public void MoreGames_OpensAgainOnlyOnTheTenthEmptyingAfter()
    {
        PlayerPrefs.SetInt(Constants.SAVE_MOREGAME_SHOW_CNT, 1);
        PlayerPrefs.SetInt(Constants.SAVE_GHOST_RANK, 4); // 40 experience is no rank-up
        PlayerPrefs.SetInt(Constants.SAVE_SHOW_HUMAN_CNT, 1);
        PlayerPrefs.SetString(Constants.SAVE_LAST_ADD_HUMAN_DT, SavedTime(0));
        Start();
        // Of two souls, only the second empties the field: the first is not counted.
        for (int emptying = 1; emptying <= 10; emptying++)
        {
            while (Humans.Count < 2) Run(1);
            foreach (Human_Obj human in Humans) Collect(human);
            Run(0.1f);
            Assert.Equal(emptying == 10, Find("MoreGameWindow") != null);
        }
        // The window opened again on the tenth emptying without raising the count.
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.SAVE_MOREGAME_SHOW_CNT));
    }

    [Fact]
    public void MoreGames_NeverOpensDuringARankUp()
    {
        // 16 + 4 fills the gauge, so the single collect both empties the field and ranks up; the
        // rank-up wins, and the window neither opens nor is counted.
        PlayerPrefs.SetInt(Constants.SAVE_GHOST_EXP, 16);
        PlayerPrefs.SetInt(Constants.SAVE_SHOW_HUMAN_CNT, 1);
        PlayerPrefs.SetString(Constants.SAVE_LAST_ADD_HUMAN_DT, SavedTime(0));
        Start();
        Run(0.1f);
        Collect(Humans.Single());
        Run(0.1f);
        Assert.NotNull(Find("RankupBack"));
        Assert.Null(Find("MoreGameWindow"));
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.SAVE_MOREGAME_SHOW_CNT));
    }
}
