/*
 * Each test starts a new Game and plays it through text commands (look, hold, press, click) and
 * timed waits, then asserts on scene objects and on the text that look returns. Find, FindAll,
 * Named, Mia, Complete and the Game helpers come from Play and reach objects directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>One test a job of the design's list, played through the host's commands.</summary>
public class JobTests
{
    [Fact]
    public void Job1_StartShowsTheFirstBearWithItsOrderPreviewsClockPipsAndGauge()
    {
        var game = new Game();
        var screen = game.Run("look");

        Assert.StartsWith("scenes: StoreFront, UI;", screen);
        var bear = Find<BasicBear>();
        var card = bear.bearRecipeToFinish;
        Assert.Same(bear.transform, card.transform.parent);
        // The order card's first slot shows the one required resource's sprite, and its second
        // slot is switched off.
        Assert.Equal(card.RequiredResources.Single().Sprite, card.RequiredSpriteRenderers[0].sprite);
        Assert.False(card.RequiredSpriteRenderers[1].enabled);
        Assert.All(FindAll<ResourceSource>(), s => Assert.Equal(s.Template.colorType.GetColor(), s.previewRenderer.color));
        // From a 90-second start, as Job7's arithmetic assumes, the clock reads 1:29 once any time
        // has passed.
        Assert.Contains("text=\"1:29\"", screen);
        Assert.Equal(3, screen.Split("sprite=pip_on").Length - 1);
        // The trailing space stops a longer value such as 35.5 from matching. The rotation is read
        // again after one failure and a tenth of a second.
        Assert.Contains("Needle (7, 4) rot=35 ", screen);

        bear.EquipResource(null);
        game.Wait(0.1);
        Assert.Contains("Needle (7, 4) rot=30.3 ", game.Run("look"));
    }

    [Fact]
    public void Job2_BearsRideLeftTheBeltScrollsAndTheSpawnTriggerBringsTheNextBear()
    {
        var game = new Game();
        var bear = Find<BasicBear>();
        var start = bear.transform.position.x;
        var belt = Named("BeltSurface").GetComponent<Renderer>().material;
        var offset = belt.GetTextureOffset("_MainTex").x;

        game.Wait(1);
        // In one second the bear moves 0.4 left, and the belt texture's offset grows by that same
        // 0.4 divided by 14.
        Assert.Equal(start - 0.4f, bear.transform.position.x, 2);
        Assert.Equal(offset + 0.4f / 14, belt.GetTextureOffset("_MainTex").x, 3);

        // After seven seconds no second bear exists yet. Within the next half second one appears
        // near x 7, where Job9 also finds a fresh bear, with its own one-item order card.
        game.Wait(6);
        Assert.Single(FindAll<BasicBear>());
        game.Wait(0.5);
        var next = FindAll<BasicBear>().Single(b => b != bear);
        Assert.InRange(next.transform.position.x, 6.7f, 7f);
        Assert.NotSame(bear.bearRecipeToFinish, next.bearRecipeToFinish);
        Assert.Single(next.bearRecipeToFinish.RequiredResources);
    }

    [Fact]
    public void Job3_AxesMoveAndFlipMiaAndDashBurstsSpendsAPipAndLeavesFadingGhostAndDust()
    {
        var game = new Game();
        var mia = Find<PlayerController>();
        var sprite = mia.GetComponent<SpriteRenderer>();

        game.Run("hold Horizontal 1");
        game.Wait(0.5);
        Assert.InRange(mia.transform.position.x, 1.4f, 1.5f);
        Assert.True(sprite.flipX);

        var before = mia.transform.position.x;
        game.Run("press Dash");
        // One dash takes dashesLeft to 2 and leaves a ghost copy flipped like Mia, plus one
        // KillAfter child under her.
        Assert.Equal(2f, mia.dashesLeft, 2);
        var ghost = Named("DashGhost(Clone)").GetComponent<SpriteRenderer>();
        Assert.True(ghost.flipX);
        Assert.NotNull(mia.GetComponentsInChildren<KillAfter>().Single());
        game.Wait(0.25);
        // In the 0.25 s after the dash she must cover more than 1.25 and the third pip shows off,
        // while the ghost is midway through fading and gone 0.3 s later.
        Assert.True(mia.transform.position.x - before > 0.75f + 0.5f);
        Assert.Contains("Pip3 (-6, 4) sprite=pip_off", game.Run("look"));
        Assert.InRange(ghost.color.a, 0.3f, 0.7f);
        game.Wait(0.3);
        Assert.False(ghost);

        game.Run("hold Horizontal -1");
        game.Wait(0.1);
        Assert.False(sprite.flipX);
        game.Wait(1.6);
        Assert.Contains("Pip3 (-6, 4) sprite=pip_on", game.Run("look"));

        mia.Dashes = 1;
        mia.dashesLeft = 1;
        game.Run("press Dash");
        Assert.Equal(0f, mia.dashesLeft, 3);
    }

    [Fact]
    public void Job4_AStandHighlightsMiaTakesACopyAndADroppedItemVanishesWithAPoofUnlessTakenBack()
    {
        var game = new Game();
        var stand = FindAll<ResourceSource>()[2];
        var mia = Mia;

        game.WalkTo(stand.transform.position.x, -1.5f);
        Assert.True(stand.highlightRenderer.gameObject.activeSelf);
        Assert.False(stand.standRenderer.enabled);
        game.Run("press Pickup");
        var held = mia.GetComponentsInChildren<Resource>().Single();
        // Pickup hands Mia a separate copy of the stand's template with the same name. The stand's
        // preview drops to invisible and is back to full within a second.
        Assert.NotSame(stand.Template, held);
        Assert.Equal(stand.Template.ResourceName, held.ResourceName);
        Assert.Equal(0f, stand.previewRenderer.color.a);
        game.Wait(1);
        Assert.Equal(1f, stand.previewRenderer.color.a);

        game.WalkTo(stand.transform.position.x, -3);
        game.Run("press Pickup");
        // Away from the stand, Pickup drops the held item with no parent, 0.3 below Mia.
        Assert.Null(held.transform.parent);
        Assert.Equal(mia.position.y - 0.3f, held.transform.position.y, 3);
        game.Wait(3);
        game.Run("press Pickup");
        Assert.Same(mia, held.transform.parent);
        game.Run("press Pickup");
        // The three seconds on the floor before being taken back do not count: after the second
        // drop the item still exists at 4.9 s and is gone by 5.1 s, leaving a DustKick.
        game.Wait(4.9);
        Assert.True(held);
        game.Wait(0.2);
        Assert.False(held);
        Assert.NotNull(Named("DustKick(Clone)"));

        game.WalkTo(stand.transform.position.x, -1.5f);
        game.Run("press Pickup");
        game.Run("press Pickup");
        game.Run("press Pickup");
        game.Wait(1.1);
        Assert.Equal(1f, stand.previewRenderer.color.a);
    }

    [Fact]
    public void Job5_TheRightItemCelebratesAndCompletesTheBearWhichGoesToDeliveryAndTheBeltRefills()
    {
        var game = new Game();
        var bear = Find<BasicBear>();
        var mia = Find<PlayerController>();

        game.Fetch(bear.bearRecipeToFinish.RequiredResources.Single());
        game.Approach(bear);
        game.Run("press Pickup");

        // One right item completes a one-item order: confetti plays and the order card hides. A
        // new bear appears at BeltStart that same frame, and the finished bear reaches
        // DeliveryPoint1 within half a second.
        Assert.True(bear.IsComplete);
        Assert.True(mia.ConfettiSystem.gameObject.activeSelf && mia.ConfettiSystem.isPlaying);
        Assert.NotNull(Named("GoodFeedback(Clone)"));
        Assert.False(bear.bearRecipeToFinish.gameObject.activeSelf);
        var next = FindAll<BasicBear>().Single(b => !b.IsComplete);
        Assert.Equal(Named("BeltStart").transform.position, next.transform.position);
        game.Wait(0.5);
        Assert.Equal(Named("DeliveryPoint1").transform.position, bear.transform.position);
    }

    [Fact]
    public void Job6_AWrongItemSpeedsTheBeltTakesTimeFlashesTheBearAndIsRemovedBeforeTheOrderIsCheckedAgain()
    {
        var game = new Game();
        var bear = Find<BasicBear>();
        var recipe = bear.bearRecipeToFinish;
        var timer = Find<CountDownTimer>();

        // Takes the first stand template the order does not need, so the press below gives the
        // bear a wrong item.
        game.Fetch(FindAll<ResourceSource>().Select(s => s.Template).First(t => !recipe.IsRequiredResource(t)));
        game.Approach(bear);
        var before = timer.TimerDuration;
        game.Run("press Pickup");

        // Five seconds come off plus one frame's deltaTime, and the speed becomes 0.44, up from
        // the 0.4 seen in Job2.
        Assert.Equal(before - 5 - Time.deltaTime, timer.TimerDuration, 3);
        Assert.Equal(0.44f, Find<AssemblyStation>().bearSpeed, 3);
        Assert.NotNull(Named("BadFeedback(Clone)"));
        var wrong = bear.CurrentResourcesWorn.Single();
        game.Wait(0.27);
        Assert.Equal(0f, bear.bearRenderer.color.a);

        // While the wrong item is worn, completing does not finish the bear. Once that item is
        // removed within 4.2 s, leaving a Poof, the bear counts as complete, so the order is
        // checked again after the removal.
        Complete(bear);
        Assert.False(bear.IsComplete);
        game.Wait(4.2);
        Assert.False(wrong);
        Assert.NotNull(Named("Poof(Clone)"));
        Assert.True(bear.IsComplete);
    }

    [Fact]
    public void Job7_ABearReachingTheBeltsEndFailsAndIsRemoved()
    {
        var game = new Game();
        var bear = Find<BasicBear>();

        // The bear is still on the belt after 33 s and gone by 34.5 s. The clock then holds 90
        // less the 34.5 s elapsed and a 5-second failure penalty, to the nearest second.
        game.Wait(33);
        Assert.True(bear);
        game.Wait(1.5);
        Assert.False(bear);
        Assert.Equal(0.44f, Find<AssemblyStation>().bearSpeed, 3);
        Assert.Equal(90 - 34.5 - 5, Find<CountDownTimer>().TimerDuration, 0);
    }

    [Fact]
    public void Job8_TheClockDrivesTheFluffAndAtZeroTheMachineExplodes()
    {
        var game = new Game();
        var timer = Find<CountDownTimer>();
        var fluff = Find<FluffMachine>().FluffSystem;

        // At 10.1 s, 79.9 s remain: the text shows 1:19, the slider holds the remaining fraction
        // of 90, and the fill has turned partly red. Fluff emission is 9 and start speed 1.
        game.Wait(10.1);
        Assert.Equal("1:19", timer.textToUpdate.text);
        Assert.Equal(79.9f / 90, timer.slider.value, 2);
        Assert.InRange(timer.sliderFill.color.r, 0.1f, 0.4f);
        Assert.Equal(9f, fluff.emission.rateOverTime.constant);
        Assert.Equal(1f, fluff.main.startSpeed.constant);
        // Fifteen extra seconds and then ten of play leave 84.9 s, and the fluff falls to 5 and
        // 0.5, so more time left means less fluff.
        timer.TimerDuration += 15;
        game.Wait(10);
        Assert.Equal(5f, fluff.emission.rateOverTime.constant);
        Assert.Equal(0.5f, fluff.main.startSpeed.constant);

        var done = Find<BasicBear>();
        Complete(done);
        var onBelt = FindAll<BasicBear>().Where(b => !b.IsComplete).ToArray();
        // StopTimer ends the game: the lid hides, fluff jumps to 20 and 5, belt bears stop, the
        // clock text hides and the credits show. The finished bear sinks with gravity 0.1 at the
        // machine's x, and held input no longer moves Mia.
        game.Run("click StopTimer");

        Assert.False(Find<FluffMachine>().LidRenderer.enabled);
        Assert.Equal(20f, fluff.emission.rateOverTime.constant);
        Assert.Equal(5f, fluff.main.startSpeed.constant);
        Assert.All(onBelt, b => Assert.Equal(Vector2.zero, b.GetComponent<Rigidbody2D>().velocity));
        Assert.False(timer.textToUpdate.enabled);
        Assert.True(Named("CreditsPanel").activeSelf);
        Assert.Equal(0.1f, done.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(Named("FluffMachine").transform.position.x, done.transform.position.x, 1);
        var mia = Mia.position;
        game.Run("hold Horizontal 1");
        game.Wait(0.5);
        Assert.Equal(mia, Mia.position);
    }

    [Fact]
    public void Job9_CancelTogglesThePauseMenuResumeHidesItRestartReloadsAndExitQuits()
    {
        var game = new Game();
        var panel = Find<UserInterfaceFunctions>().EscapePanel.gameObject;

        game.Run("press Cancel");
        Assert.True(panel.activeSelf);
        game.Run("press Cancel");
        Assert.False(panel.activeSelf);
        game.Run("press Cancel");
        game.Run("click ResumeGame");
        Assert.False(panel.activeSelf);

        var bear = Find<BasicBear>();
        game.Wait(2);
        // Restart destroys the old bear and reloads both scenes with a single
        // UserInterfaceFunctions, a bear back at x 7 and the clock at 1:29.
        game.Run("click RestartGame");
        Assert.False(bear);
        Assert.StartsWith("scenes: StoreFront, UI;", game.Run("look"));
        Assert.Single(FindAll<UserInterfaceFunctions>());
        Assert.Equal(7f, Find<BasicBear>().transform.position.x, 1);
        Assert.Equal("1:29", Find<CountDownTimer>().textToUpdate.text);

        game.Run("click ExitGame");
        Assert.True(game.Over);
    }

    [Fact]
    public void Job10_ShowIntroShowsItsPanel()
    {
        var game = new Game();
        Assert.DoesNotContain("IntroPanel", game.Run("look"));
        game.Run("click ShowIntro");
        Assert.Contains("IntroPanel", game.Run("look"));
    }
}
