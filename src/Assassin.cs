/*
 * Drives the second player: a WASD-controlled character that enters moving left, sprite mirrored
 * horizontally, and carries a taser. Each Update keeps it left of the railway, runs the base
 * Player movement, collides it with the station fixtures, and then handles firing. Space fires
 * only when TaserShots still has charge and taserCoolDown has run out. Taser then builds a hit box
 * in the facing direction and tests it against the spy and every commuter. A hit on the spy sets
 * Game.GameState to "AssassinWin", which Game.Draw turns into the win overlay.
 */
using SFML;
using SFML.Graphics;
using SFML.Window;
using SFML.Audio;

namespace SFML
{
    public class Assassin : Player
    {
        /// <summary>
        /// Loaded through Assets when the object is built, so a missing file throws from the
        /// constructor.
        /// </summary>
        Sound zap = Assets.GetSound("cut high power spark.wav");
        Sound spyKill = Assets.GetSound("another man in pain.wav");
        Texture tasing = Assets.GetImage("Animations\\person_yellowhat_tasing.png");

        /// <summary>
        /// Counts frames. It drops by one every Update and goes negative while idle; setting it to
        /// 20 gives 20 frames (20 down to 1) of flash and tasing texture before the next shot is
        /// allowed.
        /// </summary>
        public int taserCoolDown = 0;

        public Assassin()
            : base("Animations//person_yellowhat_")
        {
            upKey = Keyboard.Key.W;
            downKey = Keyboard.Key.S;
            leftKey = Keyboard.Key.A;
            rightKey = Keyboard.Key.D;
            drag = 0.91f;
            velocity = new Vector2f(-3, 0);
            // Negating X mirrors the sprite to face left, matching the starting velocity of -3.
            this.Scale = new Vector2f(this.Scale.X * -1, this.Scale.Y);

            zap.Volume = 40;
            spyKill.Volume = 20;
        }

        public override void Update()
        {
            // Once the sprite's horizontal middle (Position.X plus half the scaled width) passes
            // the railway's X, horizontal velocity is forced to -1 so it is pushed back left.
            if(Position.X + Texture.Size.X*System.Math.Abs(Scale.X)*(0.5f) > Station.RailWay.Position.X)
                velocity.X = -1;

            base.Update();
            detectCollision(Station.Cafe,false);
            detectCollision(Station.Toilet,false);
            detectCollision(Station.TicketCounter,false);
            detectCollision(Station.Phone,false);
            detectCollision(Station.ATM,false);
            detectCollision(Station.Info,false);

            taserCoolDown--;
            if (Keyboard.IsKeyPressed(Keyboard.Key.Space))
            {
                if (!TaserShots.ZeroCharge && taserCoolDown <= 0)
                {
                    Taser();
                    zap.Play();
                    TaserShots.shoot();
                    taserCoolDown = 20;
                }
            }

            // This is assigned after base.Update, so it replaces any texture set earlier in this
            // Update while the cooldown runs.
            if (taserCoolDown > 0)
            {
                TaserShots.Flash();
                this.Texture = tasing;
            }
            
        }

        private void Taser()
        {
            FloatRect tasingArea;
            if (isRight)
            {
                // Facing right, the box starts at the sprite position and is one scaled sprite
                // wide.
                tasingArea = new FloatRect(Position.X, Position.Y, Scale.X * Texture.Size.X, Scale.Y * Texture.Size.Y);
            }
            else
            {
                // When facing left the X scale is negative, so the area starts one width to the
                // left and the width is negated to keep it positive.
                tasingArea = new FloatRect(Position.X + Scale.X * Texture.Size.X, Position.Y, Scale.X * Texture.Size.X*(-1), Scale.Y * Texture.Size.Y);
            }
            
            // Abs keeps the spy's width positive whichever way the spy faces.
            FloatRect spy = new FloatRect(Game.Spy.Position.X, Game.Spy.Position.Y, System.Math.Abs(Game.Spy.Scale.X) * Game.Spy.Texture.Size.X, Game.Spy.Scale.Y * Game.Spy.Texture.Size.Y);

            // Strict comparisons mean rectangles that only touch edges do not count as a hit.
            if (tasingArea.Top < spy.Top + spy.Height &&
                tasingArea.Top + tasingArea.Height > spy.Top &&
                tasingArea.Left < spy.Left + spy.Width &&
                tasingArea.Left + tasingArea.Width > spy.Left)
            {
                Game.Spy.Stunned();
            }

            foreach(Commuter commuter in Game.Commuters)
            {
                if (tasingArea.Intersects(new FloatRect(commuter.Position.X, commuter.Position.Y, commuter.width * commuter.Scale.X, commuter.Texture.Size.Y * commuter.Scale.Y)))
                {
                    commuter.beingTased = true;
                }
            }

            // A second overlap test on the spy, sized with its width field. One shot can therefore
            // both stun and kill.
            if (tasingArea.Intersects(new FloatRect(Game.Spy.Position.X, Game.Spy.Position.Y, Game.Spy.width*Game.Spy.Scale.X, Game.Spy.Texture.Size.Y*Game.Spy.Scale.Y)))
            {
                Game.Spy.Color = Color.Red;
                Game.spyDead = true;
                spyKill.Play();
                Game.GameState = "AssassinWin";
            }
        }

        public override void Draw(RenderWindow window)
        {
            base.Draw(window);
        }
    }
}
