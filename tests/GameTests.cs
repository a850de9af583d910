/*
 * Drives the one loaded game through Play's helpers. Each test sets static game state directly,
 * runs whole frames of Game.Update and Game.Draw, and holds real keys through xdotool, then checks
 * positions, textures and state strings. All tests share one game in the "Game" collection, so
 * whatever one test leaves is seen by the next. This is why tests begin by placing players with
 * Place or by resetting the checklist, clock, train or taser themselves. The first test alone
 * launches the built game as a separate process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using SFML;
using SFML.Graphics;
using SFML.Window;
using Xunit;
using static Play;

/// <summary>
/// One test for each thing the game sets out to do, through Game as Program runs it.
/// </summary>
[Collection("Game")]
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so one frame runs before each of them.
    /// </summary>
    public GameTests() => Frames(1);

    [Fact]
    public void Start_opens_the_window_and_Escape_quits()
    {
        // The working directory is the test output folder, so any path the game opens relative to
        // it resolves there.
        var start = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "TunnelRats")) { WorkingDirectory = AppContext.BaseDirectory };
        using Process game = Process.Start(start);
        // Six seconds are allowed for start-up, and the process must still be running after them.
        Thread.Sleep(6000);
        Assert.False(game.HasExited);
        // xdotool search exits with 0 only when some window's name matches the anchored pattern,
        // here the exact title.
        Assert.Equal(0, Xdotool("search --name \"^Tunnel Rats$\""));
        // Escape is held for half a second; the process must then end within 15 seconds with exit
        // code 0.
        Hold("Escape", () => Thread.Sleep(500));
        Assert.True(game.WaitForExit(15000));
        Assert.Equal(0, game.ExitCode);
    }

    [Fact]
    public void Arrow_keys_walk_the_Spy_and_drag_stops_it()
    {
        Place(Game.Spy, W * 0.35f, H * 0.5f);
        float x = Game.Spy.Position.X;
        // Distinct textures seen while walking show the animation: at least 10 different ones must
        // turn up in 30 frames.
        var looks = new HashSet<Texture>();
        Hold("Right", () =>
        {
            for (int i = 0; i < 30; i++)
            {
                Frames(1);
                looks.Add(Game.Spy.Texture);
            }
        });
        // At Delta, 30 frames of Right must move the Spy more than 15 pixels.
        Assert.True(Game.Spy.Position.X > x + 15);
        Assert.True(looks.Count >= 10);
        // After release, 30 frames pass first; over the next 10 frames, X may then change by at
        // most 0.1.
        Frames(30);
        x = Game.Spy.Position.X;
        Frames(10);
        Assert.Equal(x, Game.Spy.Position.X, 0.1f);
    }

    [Fact]
    public void Touching_the_six_stops_ticks_the_checklist_and_the_railway_nothing()
    {
        ResetChecklist();
        // The Spy starts 30 left of the railway, and the first pass checks that zero ticks show.
        Place(Game.Spy, Station.RailWay.Position.X - 30, H * 0.5f);
        Objective[] stops = { Station.Cafe, Station.Toilet, Station.TicketCounter, Station.Phone, Station.ATM, Station.Info };
        for (int i = 0; i < stops.Length; i++)
        {
            // A tick counts as shown when its X scale is 0.6. ResetChecklist zeroed every tick, so
            // exactly i must show before stop i.
            Assert.Equal(i, CheckList.ticks.Values.Count(tick => tick.Scale.X == 0.6f));
            Assert.False(CheckList.done);
            if (i == 3)
                Hold("Left", () => Frames(1));
            // Placed 20 left of and 10 below the stop's position; Place runs 61 frames there
            // before the next count is taken.
            Place(Game.Spy, stops[i].Position.X - 20, stops[i].Position.Y + 10);
        }
        Assert.True(CheckList.done);
        // Once all six are ticked, the checklist sprite must show checklist2 in place of
        // checklist1.
        Assert.Same(CheckList.checklist2, CheckList.checkList.Texture);
    }

    [Fact]
    public void Clock_shows_two_hours_and_runs_a_game_minute_each_real_second()
    {
        Game.CountDown.Time = TimeSpan.FromHours(2);
        // A zero delta draws the clock without advancing it.
        Frames(1, 0);
        Assert.Equal("02:00", ClockText());
        // One frame with a delta of 1 second takes one minute off: 2:00 becomes 1:59.
        Frames(1, 1);
        Assert.Equal(TimeSpan.FromMinutes(119), Game.CountDown.Time);
        Assert.Equal("01:59", ClockText());
        // From one minute left, one more second reaches zero; the text reads ARRIVING there and
        // stays so on the next frame.
        Game.CountDown.Time = TimeSpan.FromMinutes(1);
        Frames(1, 1);
        Assert.Equal("ARRIVING", ClockText());
        Frames(1, 1);
        Assert.Equal("ARRIVING", ClockText());
    }

    static string ClockText() => Field<Text>(Game.CountDown, "clock").DisplayedString;

    [Fact]
    public void A_stopping_train_waits_leaves_and_the_next_comes_40_seconds_after()
    {
        Game.CountDown.Time = TimeSpan.FromHours(2);
        // A fresh stopping train is put in directly, and frames run until its state string is
        // Waiting.
        Train train = Station.Train = new Train("Down", "Stopping", 2);
        int passengers = Game.Commuters.Count(commuter => commuter.Objectives[0] == Station.RailWay);
        FramesUntil(() => train.trainState == "Waiting");
        Assert.False(Station.RailWay.Solid);
        // 60 frames at Delta are one second; afterwards more commuters must have the railway as
        // first objective, as a Commuter made with "Train" has.
        Frames(60);
        Assert.True(Game.Commuters.Count(commuter => commuter.Objectives[0] == Station.RailWay) > passengers);
        // Nine one-second frames leave it Waiting, and one more makes it Leaving, with the railway
        // solid again.
        Frames(9, 1);
        Assert.Equal("Waiting", train.trainState);
        Frames(1, 1);
        Assert.Equal("Leaving", train.trainState);
        Assert.True(Station.RailWay.Solid);
        FramesUntil(() => !train.OnScreen);
        // The private static lastTrain is set to TimeSpan.Zero by reflection; from there, 39
        // one-second frames keep the old train and the fortieth replaces it with an Arriving one.
        typeof(Station).GetField("lastTrain", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, TimeSpan.Zero);
        Frames(39, 1);
        Assert.Same(train, Station.Train);
        Frames(1, 1);
        Assert.NotSame(train, Station.Train);
        Assert.Equal("Arriving", Station.Train.trainState);

        // An upward train slows in as a downward one does, leaves upward, and is off screen once past the top.
        var up = new Train("Up", "Stopping", 2);
        // Carriages is private and is read by reflection so the lead carriage's Y can be followed.
        var cars = Field<List<Carriage>>(up, "Carriages");
        up.Update(Delta);
        Assert.Equal("Arriving", up.trainState);
        Assert.False(up.OnScreen);
        // Forcing Waiting and updating once makes the train Leave, and the first carriage's Y gets
        // smaller, which is upward on screen.
        up.trainState = "Waiting";
        float y = cars[0].Position.Y;
        up.Update(Delta);
        Assert.Equal("Leaving", up.trainState);
        Assert.True(cars[0].Position.Y < y);
    }

    [Fact]
    public void Commuters_walk_from_the_entrance_or_the_train_and_leave_at_the_end_of_their_route()
    {
        var passenger = new Commuter("Train");
        // A commuter from the train starts at the railway and ends at the entrance. One from the
        // entrance runs the other way, with 3 to 5 objectives in all.
        Assert.Same(Station.RailWay, passenger.Objectives[0]);
        Assert.Same(Station.Entrance, passenger.Objectives[^1]);
        var commuter = new Commuter("Entrance");
        Assert.Same(Station.Entrance, commuter.Objectives[0]);
        Assert.Same(Station.RailWay, commuter.Objectives[^1]);
        Assert.InRange(commuter.Objectives.Count, 3, 5);
        // Once in Game.Commuters it is updated by the frames, and up to 1000 of them may pass
        // before 10 distinct textures are seen.
        Game.Commuters.Add(commuter);
        Vector2f start = commuter.Position;
        var looks = new HashSet<Texture>();
        FramesUntil(() =>
        {
            looks.Add(commuter.Texture);
            return looks.Count >= 10;
        }, 1000);
        Assert.NotEqual(start, commuter.Position);
        var waypoints = Field<List<Vector2f>>(commuter, "Waypoints");
        // It jumps to the last waypoint index and position, after which it must leave
        // Game.Commuters within 1000 frames.
        commuter.WaypointNumber = waypoints.Count - 1;
        commuter.Position = waypoints[^1];
        FramesUntil(() => !Game.Commuters.Contains(commuter), 1000);
    }

    [Fact]
    public void The_Assassin_walks_on_WASD_and_tases_the_commuters_in_front_of_it()
    {
        ReadyAssassin();
        Assassin assassin = Game.Assassin;
        Place(Game.Spy, W * 0.35f, H * 0.2f);
        Place(assassin, W * 0.5f, H * 0.75f);
        float x = assassin.Position.X;
        // xdotool names the key in lower case; 20 frames of d must move the Assassin more than 10
        // pixels right.
        Hold("d", () => Frames(20));
        Assert.True(assassin.Position.X > x + 10);
        Frames(60);
        // The commuter stands 5 pixels to the right, in front of an Assassin that faces right
        // after the walk.
        var commuter = new Commuter("Entrance") { Position = assassin.Position + new Vector2f(5, 0) };
        Game.Commuters.Add(commuter);
        Hold("space", () => Frames(1));
        // One shot moves currentShot from 1 to 2 and shows the Assassin's private tasing texture.
        Assert.Equal(2, TaserShots.currentShot);
        Assert.Same(Field<Texture>(assassin, "tasing"), assassin.Texture);
        Assert.True(commuter.beingTased);
        // The tased commuter must be gone from Game.Commuters within 300 frames.
        FramesUntil(() => !Game.Commuters.Contains(commuter), 300);

        // Facing left, it tases what is on its left and is kept off the rails by its right edge.
        Hold("a", () => Frames(1));
        // After one frame of a to face left, this commuter stands 60 pixels to its left.
        var ahead = new Commuter("Entrance") { Position = assassin.Position + new Vector2f(-60, 0) };
        Game.Commuters.Add(ahead);
        Hold("space", () => Frames(1));
        Assert.True(ahead.beingTased);
        // Aimed 5 short of the railway's X, after 40 frames its X plus 20 must still be at or left
        // of that X.
        assassin.newPosition = new Vector2f(Station.RailWay.Position.X - 5, assassin.Position.Y);
        Frames(40);
        Assert.True(assassin.Position.X + 20 <= Station.RailWay.Position.X);
    }

    [Fact]
    public void Tasing_the_Spy_turns_it_red_and_the_Assassin_wins()
    {
        ReadyAssassin();
        // Reset because an earlier test in the shared game may have left another state or a dead
        // Spy.
        Game.GameState = "Playing";
        Game.spyDead = false;
        Place(Game.Assassin, W * 0.5f, H * 0.75f);
        // Five frames of d turn it right. Place then settles it back on the spot, and the Spy is
        // put 5 pixels in front.
        Hold("d", () => Frames(5));
        Place(Game.Assassin, W * 0.5f, H * 0.75f);
        Place(Game.Spy, Game.Assassin.Position.X + 5, Game.Assassin.Position.Y);
        Hold("space", () => Frames(1));
        Assert.Equal(Color.Red, Game.Spy.Color);
        Assert.True(Game.spyDead);
        Assert.Equal("AssassinWin", Game.GameState);
        // White is put back so later tests see the Spy's usual colour.
        Game.Spy.Color = new Color(255, 255, 255);
    }

    [Fact]
    public void With_the_list_done_at_zero_the_Spy_boards_a_waiting_train_and_wins()
    {
        Game.GameState = "Playing";
        // Every stop is checked off, the clock is set to zero and a train is stopped; RuleTests
        // shows that each of these is needed.
        foreach (ObjectiveType stop in Enum.GetValues<ObjectiveType>())
            CheckList.checkOff(stop);
        Game.CountDown.Time = TimeSpan.Zero;
        StopTrain();
        Place(Game.Spy, Station.RailWay.Position.X - 30, H * 0.5f);
        // Holding Right walks the Spy onto the rails, and GameState must reach SpyWin within 300
        // frames.
        Hold("Right", () => FramesUntil(() => Game.GameState == "SpyWin", 300));
    }

    [Fact]
    public void Helpers_do_vector_sums_and_draw_random_numbers_in_range()
    {
        var v = new Vector2f(3, 4);
        // A 3-4-5 triangle: length 5, unit vector (0.6, 0.8), doubled (6, 8), and scaled to length
        // 10 within 0.001.
        Assert.Equal(5, MathHelper.GetVectorLength(v));
        Assert.Equal(new Vector2f(4, 6), MathHelper.AddVectors(v, new Vector2f(1, 2)));
        Assert.Equal(new Vector2f(2, 2), MathHelper.SubtractVector(v, new Vector2f(1, 2)));
        Assert.Equal(new Vector2f(6, 8), MathHelper.MultiplyVector(v, 2));
        Assert.Equal(new Vector2f(0.6f, 0.8f), MathHelper.GetUnitVector(v));
        Assert.Equal(10, MathHelper.GetVectorLength(MathHelper.MakeVectorLength(v, 10)), 0.001f);
        // From (1, 1) to (4, 5) is again a step of 3 and 4, so the distance is 5.
        Assert.Equal(5, MathHelper.GetSeperationDistance(new Vector2f(1, 1), new Vector2f(4, 5)));
        // The point (3, 4) is at distance 5, so it lies inside radius 5.1 but not inside radius 5:
        // a point on the circle does not count.
        Assert.True(MathHelper.PointCircleCD(v, new Vector2f(0, 0), 5.1f));
        Assert.False(MathHelper.PointCircleCD(v, new Vector2f(0, 0), 5));
        for (int i = 0; i < 100; i++)
        {
            // GetInt(2, 5) must stay within 2 to 4, so its upper bound is excluded; GetFloat stays
            // within 2 to 5.
            Assert.InRange(RND.GetInt(2, 5), 2, 4);
            Assert.InRange(RND.GetFloat(2, 5), 2, 5);
        }
    }
}
