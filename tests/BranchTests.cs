/*
 * Each test builds a fresh Game and calls the delivery station, bears and timer directly rather
 * than through commands, checking slot placement, the reward for every third finished bear,
 * failure penalties, and the clock's text and completion event.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The branches that the jobs rest on and that a job test does not reach.</summary>
public class BranchTests
{
    /// <summary>
    /// Single throws unless exactly one unfinished bear exists, so each use also checks that only
    /// one bear waits on the belt.
    /// </summary>
    static BasicBear OnBelt() => FindAll<BasicBear>().Single(b => !b.IsComplete);

    [Fact]
    public void DeliveryPointsShrinkBearsFromTheFourthAndWrapAroundDeactivatingTheOldBear()
    {
        new Game();
        var station = Find<AssemblyStation>();
        var bears = Enumerable.Range(0, 7).Select(i => Object.Instantiate(station.bearTemplate, Vector3.zero, Quaternion.identity)).ToArray();

        foreach (var bear in bears) station.deliveryStation.PlaceCompletedBear(bear);

        // Indices 0 to 2 keep full scale and later bears are halved. The seventh bear, index 6,
        // lands back on DeliveryPoint1, and index 0, the bear that first held that slot, is
        // expected to be switched off.
        Assert.Equal(Vector3.one, bears[2].transform.localScale);
        Assert.Equal(new Vector3(0.5f, 0.5f, 1), bears[3].transform.localScale);
        Assert.Equal(Named("SpacePoint3").transform.position, bears[5].transform.position);
        Assert.Equal(Named("DeliveryPoint1").transform.position, bears[6].transform.position);
        Assert.False(bears[0].gameObject.activeSelf);
        Assert.True(bears[1].gameObject.activeSelf);
    }

    [Fact]
    public void EveryThirdFinishedBearChangesBeltSpeedAndAddsTimeAndOrdersGrow()
    {
        var game = new Game();
        var station = Find<AssemblyStation>();
        var timer = Find<CountDownTimer>();
        // A failure first sets bearSpeed to 0.44, so the NotEqual below shows that the third
        // completion itself changes the speed.
        OnBelt().EquipResource(null);

        Complete(OnBelt());
        Complete(OnBelt());
        var before = timer.TimerDuration;
        Complete(OnBelt());
        Assert.Equal(before + 10, timer.TimerDuration);
        Assert.NotEqual(0.44f, station.bearSpeed, 3);
        Assert.Equal(2, OnBelt().bearRecipeToFinish.RequiredResources.Count);

        Complete(OnBelt());
        Complete(OnBelt());
        Complete(OnBelt());
        Assert.Equal(3, station.recipeBoard.ItemsNeeded);
        Assert.Equal(before + 20, timer.TimerDuration);
    }

    [Fact]
    public void FailuresSpeedTheBeltUpToItsBoundAndTakeTimeOnlyWithFiveSecondsLeft()
    {
        new Game();
        var station = Find<AssemblyStation>();
        var timer = Find<CountDownTimer>();
        var bear = OnBelt();

        for (var i = 0; i < 10; i++) bear.EquipResource(null);
        // 0.4 × 1.1^6 gives 0.7086, while ten 10% steps from Job2's 0.4 would give about 1.04, so
        // the speed must stop rising before the tenth failure.
        Assert.Equal(0.7086f, station.bearSpeed, 3);
        Assert.Equal(7 - 0.6f, Named("BeltStart").transform.position.x, 3);

        // No wait runs here, so the clock stands still: below 5 s a failure takes nothing, and at
        // exactly 5 s it takes all five.
        timer.TimerDuration = 4.9f;
        bear.EquipResource(null);
        Assert.Equal(4.9f, timer.TimerDuration);
        timer.TimerDuration = 5;
        bear.EquipResource(null);
        Assert.Equal(0f, timer.TimerDuration);
    }

    [Fact]
    public void TheClockShowsMinutesAndSecondsAndCompletesOnceAtZero()
    {
        var game = new Game();
        var timer = Find<CountDownTimer>();
        var completions = 0;
        timer.onTimerComplete += () => completions++;

        timer.TimerDuration = 75.4f + Time.deltaTime;
        game.Wait(Time.deltaTime);
        Assert.Equal("1:15", timer.textToUpdate.text);
        timer.AccelerateCountDown(10);
        game.Wait(1);
        Assert.Equal("1:05", timer.textToUpdate.text);

        // With 0.1 s left, half a second of play must fire onTimerComplete exactly once and leave
        // the text at 0:00.
        timer.TimerDuration = 0.1f;
        game.Wait(0.5);
        Assert.Equal(1, completions);
        Assert.Equal("0:00", timer.textToUpdate.text);
    }
}
