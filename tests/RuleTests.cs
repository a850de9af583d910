/*
 * Tests single rules of play on the same shared game and Play helpers as GameTests, forcing the
 * exact state a rule depends on before stepping frames. Some tests run whole frames with held
 * keys. Others call Update on one Train or Commuter alone to step just that object. MathHelper and
 * Assets are checked directly, with no frames at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SFML;
using SFML.Graphics;
using SFML.Window;
using Xunit;
using static Play;

/// <summary>
/// The rules that play rests on, grouped by the part that holds them.
/// </summary>
[Collection("Game")]
public class RuleTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so one frame runs before each.
    /// </summary>
    public RuleTests() => Frames(1);

    [Fact]
    public void The_title_page_covers_all_for_400_frames_unless_Return_skips_the_wait()
    {
        // With introDelay 400 and introAlpha 255, the title stays fully opaque through 400 frames,
        // and the 401st takes alpha down by one.
        Game.introDelay = 400;
        Game.introAlpha = 255;
        Frames(400);
        Assert.Equal(255, Game.Intro.Color.A);
        Frames(1);
        Assert.Equal(254, Game.Intro.Color.A);
        Game.introDelay = 400;
        Game.introAlpha = 255;
        // Return held for one frame skips the wait: after two more frames, alpha is already 254
        // rather than waiting 400 frames.
        Hold("Return", () => Frames(1));
        Frames(2);
        Assert.Equal(254, Game.Intro.Color.A);
    }

    [Fact]
    public void The_Spy_bounces_off_the_checklist_panel_and_glides_on_right_Shift()
    {
        // Started 5 pixels left of W / 4.6, the Spy must be right of that line ten frames later.
        Game.Spy.newPosition = new Vector2f(W / 4.6f - 5, H * 0.5f);
        Frames(10);
        Assert.True(Game.Spy.Position.X > W / 4.6f);
        // Holding Shift_R with Right must cover more than twice the distance of Right alone over
        // the same 30 frames.
        float walked = Walk("Right"), glided = Walk("Shift_R Right");
        Assert.True(glided > 2 * walked);
    }

    static float Walk(string keys)
    {
        // Each walk starts from rest at the same point, so the two distances can be compared.
        Place(Game.Spy, W * 0.35f, H * 0.5f);
        float x = Game.Spy.Position.X;
        Hold(keys, () => Frames(30));
        return Game.Spy.Position.X - x;
    }

    [Fact]
    public void The_taser_fires_three_charges_at_most_every_20_frames_and_the_spent_one_blinks_out()
    {
        ReadyAssassin();
        Place(Game.Spy, W * 0.35f, H * 0.2f);
        Place(Game.Assassin, W * 0.5f, H * 0.75f);
        var shots = new List<int>();
        bool blinked = false;
        Hold("space", () =>
        {
            // The frame index is recorded each time currentShot changes. With space held
            // throughout, shots must come at frames 0, 20 and 40, and no fourth within 80 frames.
            for (int frame = 0; frame < 80; frame++)
            {
                int before = TaserShots.currentShot;
                Frames(1);
                if (TaserShots.currentShot != before)
                    shots.Add(frame);
                // blinked is set if bolt 1 shows at full X scale after any of the 80 frames.
                blinked |= TaserShots.Bolts[1].Scale.X == 1;
            }
        });
        Assert.Equal(new[] { 0, 20, 40 }, shots);
        Assert.True(TaserShots.ZeroCharge);
        Assert.True(blinked);
        // At the end every bolt has X scale 0 and ZeroCharge is set.
        Assert.All(TaserShots.Bolts.Values, bolt => Assert.Equal(0, bolt.Scale.X));
    }

    [Fact]
    public void The_Spy_is_pushed_back_from_the_rails_short_of_a_done_list_the_clock_at_zero_or_a_waiting_train()
    {
        // Each AssertPushedBack below leaves one condition unmet: first the list is not done, then
        // the clock is not at zero, then the train is not yet Waiting.
        Game.GameState = "Playing";
        ResetChecklist();
        Game.CountDown.Time = TimeSpan.Zero;
        StopTrain();
        AssertPushedBack();
        foreach (ObjectiveType stop in Enum.GetValues<ObjectiveType>())
            CheckList.checkOff(stop);
        Game.CountDown.Time = TimeSpan.FromHours(1);
        AssertPushedBack();
        Game.CountDown.Time = TimeSpan.Zero;
        Station.Train = new Train("Down", "Stopping", 2);
        AssertPushedBack();
        // Facing left and aimed 5 short of the rails, after 40 frames the Spy's X plus 20 must
        // stay at or left of the rail X.
        Hold("Left", () => Frames(1));
        Game.Spy.newPosition = new Vector2f(Station.RailWay.Position.X - 5, H * 0.5f);
        Frames(40);
        Assert.True(Game.Spy.Position.X + 20 <= Station.RailWay.Position.X);
    }

    static void AssertPushedBack()
    {
        // The Spy starts 30 left of the rails; after 60 frames of Right the game must still be
        // Playing and the Spy left of the rail X.
        Place(Game.Spy, Station.RailWay.Position.X - 30, H * 0.5f);
        Hold("Right", () => Frames(60));
        Assert.Equal("Playing", Game.GameState);
        Assert.True(Game.Spy.Position.X < Station.RailWay.Position.X);
    }

    [Fact]
    public void The_first_train_stop_brings_the_Assassin_once_and_from_zero_trains_follow_at_once()
    {
        // With no Assassin, the first stopped train creates one at the railway's X, and a second
        // stop keeps that same instance.
        Game.Assassin = null;
        StopTrain();
        Assassin assassin = Game.Assassin;
        Assert.Equal(Station.RailWay.Position.X, assassin.Position.X);
        StopTrain();
        Assert.Same(assassin, Game.Assassin);
        // With the clock at zero, the last train is run off screen with one-second updates, and
        // the very next frame must bring a new train.
        Game.CountDown.Time = TimeSpan.Zero;
        Train last = Station.Train;
        while (last.OnScreen)
            last.Update(1);
        Frames(1);
        Assert.NotSame(last, Station.Train);
    }

    [Fact]
    public void A_commuter_is_kept_off_the_rail_until_a_train_waits()
    {
        // Its last leg runs right onto the platform, then left, as it walks up to it from the hall.
        foreach (float turn in new[] { -10f, 10f })
        {
            var commuter = new Commuter("Entrance");
            var waypoints = Field<List<Vector2f>>(commuter, "Waypoints");
            // The second-to-last waypoint lies 10 to one side of the last, so both directions of
            // the final leg are tried.
            waypoints[^2] = waypoints[^1] + new Vector2f(turn, 0);
            commuter.WaypointNumber = waypoints.Count - 1;
            commuter.Position = new Vector2f(Station.RailWay.Position.X - 45, waypoints[^1].Y);
            // While the railway is solid, 300 updates must keep it more than 35 left of the rail
            // and not removed; once it is not solid, removal must come within 3000 updates.
            Station.RailWay.Solid = true;
            for (int i = 0; i < 300; i++)
                commuter.Update(Delta);
            Assert.True(commuter.Position.X < Station.RailWay.Position.X - 35);
            Assert.False(commuter.Remove);
            Station.RailWay.Solid = false;
            for (int i = 0; i < 3000 && !commuter.Remove; i++)
                commuter.Update(Delta);
            Assert.True(commuter.Remove);
        }
    }

    [Fact]
    public void Capped_length_clamp_and_intersection_depth_keep_to_their_bounds()
    {
        // MaxVectorLength leaves (1, 1) alone under 5, and cuts (6, 8), of length 10, to (3, 4),
        // of length 5.
        Assert.Equal(new Vector2f(1, 1), MathHelper.MaxVectorLength(new Vector2f(1, 1), 5));
        Assert.Equal(new Vector2f(3, 4), MathHelper.MaxVectorLength(new Vector2f(6, 8), 5));
        // Arguments run min, max, value: -1 gives 0, 11 gives 10, and -12 gives -10.
        Assert.Equal(0, MathHelper.Clamp(0, 10, -1));
        Assert.Equal(10, MathHelper.Clamp(0, 10, 11));
        Assert.Equal(-10f, MathHelper.Clamp(-10f, 10f, -12f));
        // Rectangles overlapping by 5 each way give a depth of (-5, -5); rectangles whose edges
        // touch at X 10 give (0, 0).
        Assert.Equal(new Vector2f(-5, -5), MathHelper.GetIntersectionDepth(new FloatRect(0, 0, 10, 10), new FloatRect(5, 5, 10, 10)));
        Assert.Equal(new Vector2f(0, 0), MathHelper.GetIntersectionDepth(new FloatRect(0, 0, 10, 10), new FloatRect(10, 0, 10, 10)));
    }

    [Fact]
    public void A_missing_resource_is_reported_by_name()
    {
        // Each Assets getter throws a plain Exception whose message joins "Resource ", the name
        // and "Does not exist" with no space before "Does".
        Assert.Equal("Resource none.pngDoes not exist", Assert.Throws<Exception>(() => Assets.GetImage("none.png")).Message);
        Assert.Equal("Resource none.wavDoes not exist", Assert.Throws<Exception>(() => Assets.GetSound("none.wav")).Message);
        Assert.Equal("Resource none.oggDoes not exist", Assert.Throws<Exception>(() => Assets.GetMusic("none.ogg")).Message);
        Assert.Equal("Resource none.ttfDoes not exist", Assert.Throws<Exception>(() => Assets.GetFont("none.ttf")).Message);
    }
}
