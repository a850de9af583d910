/*
 * Entry point. It opens a fullscreen window at desktop resolution, then loops, running Update and
 * Draw only once tickLength has passed since the previous tick. Update closes on Escape,
 * dispatches window events, measures delta in seconds and passes it to Game. Draw clears to the
 * background colour, lets Game render, then presents the frame.
 */
using System;

using SFML.Graphics;
using SFML.Window;

namespace SFML
{
    public static class Program
    {
        public const int WINDOW_WIDTH = 800;
        public const int WINDOW_HEIGHT = 480;

        private const int FRAME_RATE = 60;
        private const string WINDOW_NAME = "Tunnel Rats";
        private const Styles STYLE = Styles.Fullscreen;

        private static Color backColour;
        private static RenderWindow window;

        private static DateTime previousTick;
        private static TimeSpan tickLength;
        private static int fps;
        private static float delta;

        public static RenderWindow Window
        {
            get
            {
                return window;
            }
        }

        public static DateTime PreviousTick
        {
            get
            {
                return previousTick;
            }
        }

        public static TimeSpan TickLength
        {
            get
            {
                return tickLength;
            }
        }

        public static int FPS
        {
            get
            {
                return fps;
            }
        }


        private static void Main(string[] args)
        {
            window = new RenderWindow(VideoMode.DesktopMode, WINDOW_NAME, STYLE);
            window.Closed += Exit;
            window.SetVerticalSyncEnabled(true);

            // This must follow window creation, because SetFPS calls window.SetFramerateLimit.
            SetFPS(FRAME_RATE);
            SetBackColour(255, 255, 255);

            Assets.Initialize();

            while (Window.IsOpen())
            {
                if (PreviousTick.Add(TickLength) <= DateTime.Now)
                {
                    Update();
                    Draw();
                }
            }
        }

        private static void Draw()
        {
            Window.Clear(backColour);

            Game.Draw(window, delta);

            Window.Display();
        }

        private static void Update()
        {

            if (Keyboard.IsKeyPressed(Keyboard.Key.Escape))
                window.Close();

            Window.DispatchEvents();

            // delta is measured before previousTick is reset, so it covers the whole gap since the
            // last update, about 1/60 s at 60 fps.
            delta = (float)DateTime.Now.Subtract(previousTick).TotalSeconds;
            Game.Update(delta);

            previousTick = DateTime.Now;
        }

        private static void Exit(object obj, EventArgs args)
        {
            Window.Close();
        }

        public static void SetFPS (int framesPerSecond)
        {
            // The accepted range is 1 to 100. Zero would also make the 1000 / fps below divide by
            // zero.
            if (framesPerSecond <= 0 || framesPerSecond > 100)
                throw new Exception("Can only set frames-per-second between 1 and 100");

            previousTick = DateTime.Now;
            window.SetFramerateLimit((uint)framesPerSecond);
            fps = framesPerSecond;
            // Integer division truncates. 60 fps gives a 16 ms tick, slightly shorter than 1/60 s,
            // and 100 fps gives 10 ms.
            tickLength = new TimeSpan(0, 0, 0, 0, 1000 / fps);
        }

        public static void SetBackColour (byte r, byte g, byte b)
        {
            backColour = new Color(r, g, b);
        }

    }
}
