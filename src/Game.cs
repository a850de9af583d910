/*
 * Holds the whole game as static state: music, the intro splash, the spy, the assassin, commuters
 * and the win overlays. The static constructor calls Launch on first use. Launch starts the
 * looping music, initializes Station, CheckList and TaserShots, stretches the full-screen sprites
 * to the desktop size and seeds 20 commuters. Each frame Update runs before Draw. Update fades the
 * intro, updates the actors and may spawn a commuter. Draw paints the layers back to front,
 * removes commuters flagged Remove, and finishes with the intro on top.
 */
using System;
using SFML;
using SFML.Graphics;
using System.Collections.Generic;
using System.Linq;
using SFML.Window;
using SFML.Audio;

namespace SFML
{
    public static class Game
    {
        //incognito is the name of the game
        public static Music spyTheme = Assets.GetMusic("spy theme v3444.ogg");
        public static Music trainSound = Assets.GetMusic("ambience train arrival.ogg");
        public static Texture introTexture = Assets.GetImage("title page.png");
        /// <summary>
        /// Frames to wait before the intro starts fading. Pressing Return sets it to zero to skip
        /// the wait.
        /// </summary>
        public static int introDelay = 400;
        /// <summary>
        /// Alpha drops by one per frame once the delay ends, so the fade takes about 255 frames.
        /// The clamp in Update keeps the byte cast within 0 to 255.
        /// </summary>
        public static float introAlpha = 255;
        public static Sprite Intro = new Sprite();

        public static string GameState = "Playing";
        public static Spy Spy = new Spy();
        /// <summary>
        /// Stays null until the first stopping train halts; Train.Update creates it then.
        /// </summary>
        public static Assassin Assassin;

        public static List<Commuter> Commuters = new List<Commuter>();

        public static Clock CountDown;

        public static bool spyDead = false;
        public static Sprite SpyWinScreen;
        public static Sprite AssassinWinScreen;

        /// <summary>
        /// Runs once, before the first member of Game is used.
        /// </summary>
        static Game()
        {
            Launch();
        }

        private static void Launch()
        {
            introTexture.Smooth = true;
            Intro.Texture = introTexture;
            Intro.Scale = new Vector2f((float)VideoMode.DesktopMode.Width/Intro.Texture.Size.X, 
                                       (float)VideoMode.DesktopMode.Height/Intro.Texture.Size.Y);

            spyTheme.Loop = true;
            spyTheme.Volume = 80;
            spyTheme.Play();
            trainSound.Loop = true;
            trainSound.Volume = 20;
            trainSound.Play();

            Station.Initialize();
            CheckList.initialize();
            TaserShots.Initialize();

            SpyWinScreen = new Sprite(Assets.GetImage("win_spy_overlay.png"));
            AssassinWinScreen = new Sprite(Assets.GetImage("win_assassin_overlay.png"));

            SpyWinScreen.Scale = new Vector2f((float)VideoMode.DesktopMode.Width / SpyWinScreen.Texture.Size.X,
                                               (float)VideoMode.DesktopMode.Height / SpyWinScreen.Texture.Size.Y);
            AssassinWinScreen.Scale = new Vector2f((float)VideoMode.DesktopMode.Width / AssassinWinScreen.Texture.Size.X,
                                               (float)VideoMode.DesktopMode.Height / AssassinWinScreen.Texture.Size.Y);


            CountDown = new Clock();
            Commuter.loadAnimations();
            for (int i = 0; i < 20; i++)
            {
                Commuters.Add(new Commuter("Entrance"));
            }
        }

        public static void SpawnCommuters()
        {
            // A 2% chance per frame, so on average one new commuter every 50 frames.
            if (RND.GetFloat() <= 0.02f)
            {
                Commuters.Add(new Commuter("Entrance"));
            }
        }

        public static void Update(float delta)
        {
            
            introDelay--;
            if (introDelay <= 0)
            {
                Intro.Color = new Color(255, 255, 255, (byte)introAlpha);
                introAlpha--;
            }
            if (introAlpha <= 0)
                introAlpha = 0;

            if (Keyboard.IsKeyPressed(Keyboard.Key.Return))
                introDelay = 0;

            Spy.Update();
            if (Assassin != null)
                Assassin.Update();

            CountDown.Update(delta);

            SpawnCommuters();
            foreach (Commuter commuter in Commuters)
            {
                commuter.Update(delta);
            }

            Station.Update(delta);
        }

        public static void Draw(RenderWindow window, float delta)
        {
            Spy.Draw(window);
            if (Assassin != null)
                Assassin.Draw(window);


            // Flagged commuters are collected first and removed after the loop, because removing
            // from a List during foreach throws InvalidOperationException.
            List<Commuter> remove = new List<Commuter>();
            foreach(Commuter commuter in Commuters)
            {
                commuter.Draw(window, delta);
                if(commuter.Remove)
                    remove.Add(commuter);
            }

            foreach(Commuter commuter in remove)
            {
                if(Commuters.Contains(commuter))
                    Commuters.Remove(commuter);
            }

            CheckList.Draw(window);

            Station.Draw(window, delta);
            TaserShots.Draw(window);

            CountDown.Draw(window, delta);

            // Overlays are drawn after the scene so they cover it. Intro comes last and hides
            // everything until it has faded out.
            if (GameState == "AssassinWin")
            {
                window.Draw(AssassinWinScreen);
            }
            else if (GameState == "SpyWin")
            {
                window.Draw(SpyWinScreen);
            }

            window.Draw(Intro);
        }

        private static void UpdateCamera()
        {

        }
    }
}
