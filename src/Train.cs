/*
 * Moves a column of carriages vertically along one lane under a string state machine. A "Stopping"
 * train starts in "Arriving" and slows each frame until nearly still. It then switches to
 * "Waiting": the railway becomes passable and commuters can spill out. When the timer runs out it
 * switches to "Leaving", and speed grows back toward the cap. A "Continuing" train starts at full
 * speed in a state Update has no branch for, so it keeps that speed. "Up" negates the speed. The
 * first train to stop also creates Game.Assassin.
 */
using System;
using System.Collections.Generic;
using SFML.Graphics;
using SFML.Window;

namespace SFML
{
    public class Train
    {
        private TimeSpan timeToLeave;
        /// <summary>
        /// Ten seconds.
        /// </summary>
        private TimeSpan WAIT_TIME = new TimeSpan(0, 0, 10);

        private float speed;
        private float INITIAL_VELOCITY = 6.5F;
        private float MAX_VELOCITY = 10f;
        /// <summary>
        /// Applied once per frame. Going from 6.5 to the 0.1 stop threshold takes about 694 frames
        /// (6.5 × 0.994^694 ≈ 0.1).
        /// </summary>
        private float DECELERATION = 0.994F;
        /// <summary>
        /// From the 0.1 restart speed, reaching the 10 cap takes about 463 frames (0.1 × 1.01^463 ≈
        /// 10).
        /// </summary>
        private float ACCELERATION = 1.010f;

        private int TRAIN_LENGTH = 12;
        private float SCALE = 0.4f;
        private List<Carriage> Carriages;
        public string trainState = "Arriving";

        public bool OnScreen = true;
        private string direction;

        public Train(string direction, string behaviour, int railLane)
        {
            this.direction = direction;
            if (behaviour == "Stopping")
            {
                speed = INITIAL_VELOCITY;
            }
            else if (behaviour == "Continuing")
            {
                speed = MAX_VELOCITY;
                trainState = "Continuing";
            }

            if (direction == "Down")
            {
            }
            else if (direction == "Up")
            {
                speed *= -1;
            }
                
            Carriages = new List<Carriage>();
           
            // Cars are added from number 12 down to 1, so Carriages[0] is the highest car. The
            // engine, also numbered 1, is added last and so is drawn on top.
            for (int i = TRAIN_LENGTH; i >= 1; i--)
            {
                Carriages.Add(new Carriage("Carriage", railLane, i, SCALE));   
            }
            Carriages.Add(new Carriage("Engine", railLane, 1, SCALE));  

        }

        public void Update(float delta)
        {
            if (trainState == "Arriving")
            {
                speed *= DECELERATION;
                if (Math.Abs(speed) <= 0.1f)
                {
                    trainState = "Waiting";
                    speed = 0;
                    timeToLeave = new TimeSpan(0, 0, WAIT_TIME.Seconds);
                    // The railway is not solid while the train waits, and becomes solid again when
                    // it leaves.
                    Station.RailWay.Solid = false;
                    if (Game.Assassin == null)
                    {
                        Game.Assassin = new Assassin();
                        // The assassin appears at the top car's X, halfway down the screen.
                        Game.Assassin.Position = new Vector2f(Carriages[0].Position.X, VideoMode.DesktopMode.Height/2);
                        Game.Assassin.newPosition = Game.Assassin.Position;
                    }
                }
            }
            else if (trainState == "Waiting")
            {
                // delta is converted to whole milliseconds before subtracting, which treats it as
                // seconds.
                timeToLeave = timeToLeave.Subtract(new TimeSpan(0, 0, 0, 0, (int)(delta * 1000)));
                // During the first five seconds of the wait, each update has a 23% chance of
                // adding a commuter.
                if (timeToLeave.TotalSeconds >= 5)
                {
                    if (RND.GetFloat() < 0.23f)
                        Game.Commuters.Add(new Commuter("Train"));
                }
                if (timeToLeave.TotalSeconds <= 0)
                {
                    trainState = "Leaving";
                    // A small non-zero speed with the train's sign, because multiplying zero by
                    // ACCELERATION would leave it at zero.
                    speed = direction == "Up" ? -0.1f : 0.1f;
                    Station.RailWay.Solid = true;
                }
            }
            else if (trainState == "Leaving")
            {
                speed *= ACCELERATION;
            }
            // Caps speed in both directions, so an upward train is limited to -10.
            speed = MathHelper.Clamp(-MAX_VELOCITY, MAX_VELOCITY, speed);

            for (int i = 0; i < Carriages.Count; i++)
            {
                Carriages[i].Position = MathHelper.AddVectors(Carriages[i].Position, new Vector2f(0, speed));
            }

            // OnScreen turns false once the rear carriage passes the bottom edge, or the engine the
            // top edge, which lets Station replace the train.
            if(Carriages[0].Position.Y > VideoMode.DesktopMode.Height || Carriages[Carriages.Count-1].Position.Y + Carriages[Carriages.Count-1].Texture.Size.Y * Carriages[Carriages.Count-1].Scale.Y < 0)
                OnScreen = false;
            else
                OnScreen = true;
        }

        public void Draw(RenderWindow window, float delta)
        {
            foreach(Carriage carriage in Carriages)
            {
                carriage.Draw(window, delta);
            }
        }
    }
}
