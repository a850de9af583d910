/*
 * Tracks a three-charge taser shown as three bolt sprites, and plays a random scream when the
 * assassin's cooldown is 1. currentShot, starting at 1, is the key of the next bolt to spend.
 * shoot hides that bolt and advances the key, and Flash toggles the most recently spent one.
 * Initialize must run first, because all three methods look bolts up by key.
 */
using SFML.Graphics;
using SFML.Window;
using SFML.Audio;
using System.Collections.Generic;

namespace SFML
{
    public static class TaserShots
    {
        // Bolts[i] gives the ith bolt [1,3] on the taser from left to right
        static public Sound scream1 = Assets.GetSound("woman one scream.wav");
        static public Sound scream2 = Assets.GetSound("woman two scream.wav");
        static public Sound scream3 = Assets.GetSound("hhgg!.wav");
        static public Sound scream4 = Assets.GetSound("hwoh!.wav");
        static public Sound scream5 = Assets.GetSound("its got me!.wav");
        
        static public Dictionary<int, Sprite> Bolts = new Dictionary<int, Sprite>();
        
        static public Texture BoltTexture = Assets.GetImage("taser_charge.png");
        
        static public int currentShot = 1;

        static public bool ZeroCharge = false;

        static public void Initialize()
        {
            scream1.Volume = 20;
            scream2.Volume = 20;
            scream3.Volume = 20;
            scream4.Volume = 20;
            scream5.Volume = 20;

            // create the first taser sprite
            Sprite firstBolt = new Sprite(BoltTexture);
            
            firstBolt.Scale = new Vector2f(1.0f, 1.0f);
            // X comes from the desktop height, not the width. On a 1080-pixel-high screen the
            // bolts sit at x 67, 120 and 180, all at y 600.
            firstBolt.Position = new Vector2f(VideoMode.DesktopMode.Height / 16, VideoMode.DesktopMode.Height / 1.8f);
            
            Bolts.Add(1, firstBolt);

            // create the second taser sprite
            Sprite secondBolt = new Sprite(BoltTexture);

            secondBolt.Scale = new Vector2f(1.0f, 1.0f);
            secondBolt.Position = new Vector2f(VideoMode.DesktopMode.Height / 9, VideoMode.DesktopMode.Height / 1.8f);
            
            Bolts.Add(2, secondBolt);

            // create the third taser sprite
            Sprite thirdBolt = new Sprite(BoltTexture);

            thirdBolt.Scale = new Vector2f(1.0f, 1.0f);
            thirdBolt.Position = new Vector2f(VideoMode.DesktopMode.Height / 6, VideoMode.DesktopMode.Height / 1.8f);

            Bolts.Add(3, thirdBolt);
        }

        static public void shoot()
        {
            // This is only valid while ZeroCharge is false. Bolts holds keys 1 to 3, so once
            // currentShot reaches 4 this lookup would throw KeyNotFoundException.
            Bolts[currentShot].Scale = new Vector2f(0, 0);
            currentShot++;
            if (currentShot == 4)
                ZeroCharge = true;
        }

        static public void Flash()
        {
            // At least one shot must have been fired, since key 0 is absent. Each call flips the
            // last spent bolt between hidden and full size, so repeated calls make it blink.
            if (Bolts[currentShot - 1].Scale.X == 1)
                Bolts[currentShot - 1].Scale = new Vector2f(0, 0);
            else
                Bolts[currentShot - 1].Scale = new Vector2f(1, 1);

            // i is 0 to 99. Five equal bands of 20 pick one of five screams, so i = 45 plays
            // scream3.
            int i = RND.GetInt(100);

            if (Game.Assassin.taserCoolDown == 1)
            {
                if (i < 20)
                    scream1.Play();
                else if (i >= 20 && i < 40)
                    scream2.Play();
                else if (i >= 40 && i < 60)
                    scream3.Play();
                else if (i >= 60 && i < 80)
                    scream4.Play();
                else
                    scream5.Play();
            }
        }

        static public void Draw(RenderWindow window)
        {
            foreach (Sprite sprite in Bolts.Values)
                window.Draw(sprite);
        }
    }
}
