/*
 * Counts a fixed two-hour span down each update and keeps a yellow text sprite showing the hours
 * and minutes left, switching to a fixed word once the span reaches zero; Draw only renders that
 * text.
 */
using System;

using SFML.Graphics;
using SFML.Window;

namespace SFML
{
    public class Clock
    {
        public TimeSpan Time;
        TimeSpan TIME_TO_TRAIN = new TimeSpan(0, 0, 7200);
        string text;
        Text clock;

        public Clock()
        {
            Time = TIME_TO_TRAIN;
            clock = new Text("Hi", Assets.GetFont("Arcade.ttf"));

            clock.Font = Assets.GetFont("Arcade.ttf");
            clock.CharacterSize = 80;
            clock.Color = new Color(255, 204, 0);
            clock.Position = new Vector2f(VideoMode.DesktopMode.Width / 30, VideoMode.DesktopMode.Height / 1.5f);
        }

        public void Update(float delta)
        {
            // Each second of delta removes one minute. At delta 1/60 the span loses 1000 ms per
            // update, so the 7200 s start runs out after 120 real seconds at 60 updates a second.
            // Remove(5) keeps only the "hh:mm" part.
            Time = Time.Subtract(new TimeSpan(0, 0, 0, 0, (int)(1000f * delta * 60f)));
            string text = Time.ToString();
            text = text.Remove(5);
            if (Time > TimeSpan.Zero)
                clock.DisplayedString = text;
            else
                clock.DisplayedString = "ARRIVING";
        }

        public void Draw(RenderWindow window, float delta)
        {
            window.Draw(clock);
        }
    }
}
