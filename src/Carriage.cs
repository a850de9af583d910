/*
 * A sprite for one train car, textured as the engine or a body car and uniformly scaled. It is
 * placed above the screen, in a column set by its lane and its number within the train.
 */
using SFML;
using SFML.Graphics;
using SFML.Window;

namespace SFML
{
    public class Carriage : Sprite
    {
        private float CARRIAGESEPERATION = 50f;

        public Carriage(string carriageType, int railLane, int carriageNumber, float scale)
        {
            if (carriageType == "Engine")
            {
                this.Texture = Assets.GetImage("train_head.png");
            }
            else if (carriageType == "Carriage")
            {
                this.Texture = Assets.GetImage("train_body.png");
            }
            this.Texture.Smooth = true;

            this.Scale = new Vector2f(scale, scale);
            // Lane 1 sits flush against the right screen edge. Example with a 500-pixel-tall
            // texture at scale 0.4 (200 high): car 1 has Y = -200 and car 2 has Y = -400 + 50 =
            // -350, so cars are 150 apart and overlap by 50.
            this.Position = new Vector2f(VideoMode.DesktopMode.Width - (railLane * Scale.X * Texture.Size.X), 
                -Scale.Y * Texture.Size.Y * carriageNumber + CARRIAGESEPERATION * (carriageNumber - 1)); 
        }

        public void Update(float delta)
        {
            
        }

        public void Draw(RenderWindow window, float delta)
        {
            window.Draw(this);

        }
    }
}
