/*
 * Holds the scene's objects in static fields shared by the other classes. Initialize must run
 * before Update or Draw, because both use every field. Update advances each object, then
 * GenerateTrains replaces trains that have left the screen. Draw renders the buildings, tracks and
 * trains, then the background sprite.
 */
using System;
using SFML;
using SFML.Window;
using SFML.Graphics;

namespace SFML
{
    public class Station
    {
        public static Sprite Background;
        public static Objective Entrance;
        public static Objective TicketCounter;
        public static Objective Toilet;
        public static Objective Cafe;
        public static Objective ATM;
        public static Objective Phone;
        public static Objective Info;
        public static Objective RailWay;
        public static Objective RailWayExtra;
        public static Train Train;
        public static Train TrainExtra;
        public static TimeSpan TRAIN_INTERVAL = new TimeSpan(0, 0, 40);
        private static TimeSpan lastTrain;

        public static void Initialize()
        {
            Background = new Sprite(Assets.GetImage("crate.png"));
            Background.Position = new Vector2f(0, 0);
            // Zero scale makes the background draw nothing, even though Draw renders it last, on
            // top of everything.
            Background.Scale = new Vector2f(0, 0);
            Entrance = new Objective(ObjectiveType.Entrance);
            TicketCounter = new Objective(ObjectiveType.TicketCounter);
            Toilet = new Objective(ObjectiveType.Toilet);
            Cafe = new Objective(ObjectiveType.Cafe);
            ATM = new Objective(ObjectiveType.ATM);
            Phone = new Objective(ObjectiveType.Phone);
            Info = new Objective(ObjectiveType.Info);
            RailWay = new Objective(ObjectiveType.RailWay);
            RailWayExtra = new Objective(ObjectiveType.RailWayExtra);
            Train = new Train("Down", "Stopping", 2);
            TrainExtra = new Train("Down", "Continuing", 1);  
        }

        public static void Update(float delta)
        {
            Entrance.Update(delta);
            TicketCounter.Update(delta);
            Toilet.Update(delta);
            Cafe.Update(delta);
            ATM.Update(delta);
            Phone.Update(delta);
            Info.Update(delta);
            RailWay.Update(delta);
            RailWayExtra.Update(delta);
            Train.Update(delta);
            TrainExtra.Update(delta);

            GenerateTrains(delta);

        }

        private static void GenerateTrains(float delta)
        {
            // Stopping trains follow the countdown. At 2400 s or more left, one arrives 40 s after
            // the last has gone. Between 2400 s and zero no new one is made. At zero or below, a
            // replacement appears whenever the train is off-screen.
            if (Game.CountDown.Time >= new TimeSpan(0, 0, 2400))
            {
                if (!Train.OnScreen)
                {
                    // Time builds up only while the train is off-screen. The truncated int turns a
                    // 1/60 s delta into 16 ms, so 40 s takes 2500 updates, about 41.7 real seconds
                    // at 60 fps.
                    lastTrain = lastTrain.Add(new TimeSpan(0, 0, 0, 0, (int)(1000 * delta)));
                    if (lastTrain >= TRAIN_INTERVAL)
                    {
                        Train = new Train("Down", "Stopping", 2);
                        lastTrain = TimeSpan.Zero;
                    }
                }
            }
            else if (Game.CountDown.Time <= TimeSpan.Zero)
            {
                if (!Train.OnScreen)
                {
                    Train = new Train("Down", "Stopping", 2);
                }
            }

            if (!TrainExtra.OnScreen)
            {
                // The chance is 1 in 2000 per update while the extra train is off-screen, about
                // one train every 33 seconds on average at 60 updates a second.
                if (RND.GetInt(0, 2000) < 1)
                    TrainExtra = new Train("Down", "Continuing", 1);
            }
        }
        
        public static void Draw(RenderWindow window, float delta)
        {
            TicketCounter.Draw(window, delta);
            Toilet.Draw(window, delta);
            Cafe.Draw(window, delta);
            ATM.Draw(window, delta);
            Phone.Draw(window, delta);
            Info.Draw(window, delta);
            RailWay.Draw(window, delta);
            RailWayExtra.Draw(window, delta);
            Train.Draw(window, delta);
            TrainExtra.Draw(window, delta);

            window.Draw(Background);
        }
    }
}
