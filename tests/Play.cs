using System;
using System.Diagnostics;
using System.Reflection;
using SFML;
using SFML.Graphics;
using SFML.Window;
using Xunit;

/// <summary>
/// The game loads once per process, so every test that touches it runs in this one collection.
/// </summary>
[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection { }

/// <summary>
/// Runs the game's frames as Program does, on a window of the test's own, and presses keys on the
/// X display the game reads.
/// </summary>
static class Play
{
    public const float Delta = 1f / 60;
    public static readonly float W = VideoMode.DesktopMode.Width, H = VideoMode.DesktopMode.Height;
    static readonly RenderWindow window = new RenderWindow(new VideoMode { Width = 320, Height = 180, BitsPerPixel = 32 }, "test", default);

    public static void Frames(int count, float delta = Delta)
    {
        for (int i = 0; i < count; i++)
        {
            Game.Update(delta);
            window.Clear(new Color(255, 255, 255));
            Game.Draw(window, delta);
            window.Display();
        }
    }

    public static void FramesUntil(Func<bool> done, int most = 3000)
    {
        for (int i = 0; i < most && !done(); i++)
            Frames(1);
        Assert.True(done());
    }

    public static int Xdotool(string args)
    {
        using Process xdotool = Process.Start("xdotool", args);
        xdotool.WaitForExit();
        return xdotool.ExitCode;
    }

    public static void Hold(string keys, Action during)
    {
        Xdotool("keydown " + keys);
        try { during(); }
        finally { Xdotool("keyup " + keys); }
    }

    /// <summary>
    /// Puts a player at a point and lets its speed die down there.
    /// </summary>
    public static void Place(Player player, float x, float y)
    {
        player.newPosition = new Vector2f(x, y);
        Frames(60);
        player.newPosition = new Vector2f(x, y);
        Frames(1);
    }

    /// <summary>
    /// Brings a new stopping train in until it waits at the platform.
    /// </summary>
    public static void StopTrain()
    {
        Station.Train = new Train("Down", "Stopping", 2);
        while (Station.Train.trainState != "Waiting")
            Station.Train.Update(Delta);
    }

    public static void ReadyAssassin()
    {
        if (Game.Assassin == null)
            StopTrain();
        Game.Assassin.taserCoolDown = 0;
        TaserShots.currentShot = 1;
        TaserShots.ZeroCharge = false;
        foreach (Sprite bolt in TaserShots.Bolts.Values)
            bolt.Scale = new Vector2f(1, 1);
    }

    public static void ResetChecklist()
    {
        foreach (Sprite tick in CheckList.ticks.Values)
            tick.Scale = new Vector2f(0, 0);
        CheckList.done = false;
        CheckList.checkList.Texture = CheckList.checklist1;
    }

    public static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
}
