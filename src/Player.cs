/*
 * Keyboard-driven character sprite. Update turns held keys into acceleration, forces velocity away
 * from the screen bounds, applies drag, moves the sprite and then animates it. detectCollision
 * compares the player's scaled box with an Objective's and can push the player away. Subclasses
 * must set the four key fields and drag: with drag left at 0, velocity is multiplied by zero every
 * update and the sprite never moves.
 */
using System.Linq;

using SFML.Audio;
using SFML.Graphics;
using SFML.Window;

namespace SFML
{
    public class Player : Sprite
    {
        private Vector2f acceleration = new Vector2f(0.4f, 0.4f);
        /// <summary>
        /// Update builds movement up in this field and copies it into Position each frame. Code
        /// that sets Position directly must copy it here too, or the next Update snaps the sprite
        /// back.
        /// </summary>
        public Vector2f newPosition;
        protected Vector2f velocity;
        protected string animationString;
        private float bounce = 2.0f;
        public float drag;

        private float animationDelay = 1f;
        private Texture[] textures;
        private Texture idleTexture;
        private int index;
        private float counter = 0f;

        protected bool isRight = true;

        private const float SCALE = 0.4f;
        private Vector2f spriteScale = new Vector2f(SCALE, SCALE);

        protected Keyboard.Key upKey, downKey, leftKey, rightKey;

        public Player(string animationString)
        {
            this.animationString = animationString;
            idleTexture = Assets.GetImage(animationString + "idle.png");
            idleTexture.Smooth = true;
            newPosition = Position;
            Scale = spriteScale;
            Texture = idleTexture;
            Origin = new Vector2f(Texture.Size.X / 2, Texture.Size.Y / 2);
            Texture.Smooth = true;
            loadAnimations();
        }

        public virtual void Update()
        {
            if (Keyboard.IsKeyPressed(upKey))
                velocity.Y -= acceleration.Y;
            if (Keyboard.IsKeyPressed(downKey))
                velocity.Y += acceleration.Y;
            if (Keyboard.IsKeyPressed(leftKey))
            {
                isRight = false;
                velocity.X -= acceleration.X;
            }
            if (Keyboard.IsKeyPressed(rightKey))
            {
                velocity.X += acceleration.X;
                isRight = true;
            }

            //Bounce off edges of the screen
            if (Position.X <= (VideoMode.DesktopMode.Width / 4.6))
                velocity.X = bounce;
            else
                if (Position.X >= (VideoMode.DesktopMode.Width - Texture.Size.X * Scale.Y))
                    velocity.X = -bounce;
            // A bound does not reflect the velocity. It replaces that component with +/-bounce
            // (2), so the push-back speed is the same however fast the player arrived.
            if (Position.Y <= 0)
                velocity.Y = bounce;
            else
                if (Position.Y >= (VideoMode.DesktopMode.Height - Texture.Size.Y * Scale.Y))
                    velocity.Y = -bounce;
            // With key acceleration 0.4 the speed settles at 0.4d/(1-d). Drag 0.9 gives 3.6 pixels
            // per update and drag 0.7 gives about 0.93.
            velocity *= drag;

            newPosition += velocity;
            Position = newPosition;
            animate();
        }

        public virtual void Draw(RenderWindow window)
        {
            window.Draw(this);
        }

        public bool detectCollision(Objective building, bool solid)
        {
            // Math.Abs is needed because animate makes Scale.X negative when facing left, which
            // would otherwise shrink the box to the wrong side.
            float right = Position.X + Texture.Size.X * System.Math.Abs(Scale.X);
            float bottom = Position.Y + Texture.Size.Y * Scale.Y;
            float buildingBottom = building.Position.Y + building.Texture.Size.Y * building.Scale.Y;
            float buildingRight = building.Position.X + building.Texture.Size.X * building.Scale.X;

            // The four tests run in order and the first match wins. This one is contact from
            // above, where the player's top is above the building's top, and a solid hit sends the
            // player upward.
            if (bottom >= building.Position.Y && right >= building.Position.X && Position.X <= buildingRight && Position.Y < building.Position.Y)
            {
                if (solid)
                    velocity.Y = -bounce;
                return true;
            }
            // Contact from the left pushes the player left.
            if (bottom >= building.Position.Y && right >= building.Position.X && Position.X < building.Position.X && Position.Y <= building.Position.Y + building.Texture.Size.Y * building.Scale.Y)
            {
                if (solid)
                    velocity.X = -bounce;
                return true;
            }
            // Contact from the right pushes the player right.
            if (bottom >= building.Position.Y && Position.X <= buildingRight && right > buildingRight && Position.Y <= buildingBottom)
            {
                if (solid)
                    velocity.X = bounce;
                return true;
            }
            // Contact from below pushes the player down. When solid is false, every branch only
            // reports the overlap.
            if (Position.X <= buildingRight && right >= building.Position.X && Position.Y <= buildingBottom && bottom > buildingBottom)
            {
                if (solid)
                    velocity.Y = bounce;
                return true;
            }

            return false;
        }

        private void loadAnimations()
        {
            textures = new Texture[30];
            // Count() on the array is its fixed length of 30, so walk0.png to walk29.png are
            // loaded.
            for (int i = 0; i < textures.Count(); i++)
            {
                textures[i] = Assets.GetImage(animationString + "walk" + i + ".png");
                textures[i].Smooth = true;
            }
        }

        /// <summary>
        /// With animationDelay at 1 the counter reaches it on every update while a key is held, so
        /// a new walk frame shows each frame. index wraps at 30 and is not reset when idle, so
        /// walking resumes mid-cycle. The facing flip in spriteScale takes effect only when a walk
        /// frame is applied.
        /// </summary>
        private void animate()
        {
            if (isRight)
                spriteScale.X = SCALE;
            else
                spriteScale.X = -SCALE;

            if (!Keyboard.IsKeyPressed(upKey) && !Keyboard.IsKeyPressed(downKey) &&
                !Keyboard.IsKeyPressed(leftKey) && !Keyboard.IsKeyPressed(rightKey))
            {
                Texture = idleTexture;
            }
            else
            {
                counter++;
                if (counter == animationDelay)
                {
                    Texture = textures[index];
                    Scale = spriteScale;
                    
                    index++;
                    if (index == 30)
                        index = 0;

                    counter = 0;
                }
            }
        }
    }
}
