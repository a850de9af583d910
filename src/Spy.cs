/*
 * Arrow-key character that adds game rules to Player's movement. It is pushed back from the track
 * until the win conditions hold, ticks checklist items while touching their buildings, and
 * switches drag with right shift. width mirrors the texture width and is negated when facing left.
 */
using SFML.Audio;
using SFML.Graphics;
using SFML.Window;

namespace SFML
{
	public class Spy : Player
	{
		public float width;
		public Spy()
			: base("Animations//person_nohat_")
		{
			upKey = Keyboard.Key.Up;
			downKey = Keyboard.Key.Down;
			leftKey = Keyboard.Key.Left;
			rightKey = Keyboard.Key.Right;

			// This value only affects the first update, because Update overwrites drag after every
			// base.Update.
			drag = 0.9f;

            width = Texture.Size.X;

			Position = new Vector2f(200, VideoMode.DesktopMode.Height / 2);
			newPosition = Position;
		}

		public override void Update()
		{
            base.Update();
            
            // Blocks crossing onto the tracks by the sprite's right edge; the only way through is a
            // finished checklist, the clock at zero and the train waiting.
            if (Position.X + Texture.Size.X * System.Math.Abs(Scale.X) * 0.5f > Station.RailWay.Position.X)
            {
                // Setting velocity.X to -1 takes effect on the next base.Update, which scales it
                // by drag before moving.
                if (!CheckList.done)
                    velocity.X = -1;
                else
                {
                    if (Game.CountDown.Time <= System.TimeSpan.Zero)
                    {
                        if (Station.Train.trainState == "Waiting")
                            Game.GameState = "SpyWin";
                        else
                            velocity.X = -1;
                    }
                    else
                    {
                        velocity.X = -1;
                    }
                }
            }

            // Non-solid checks only report overlap and never push. Touching a building ticks its
            // item, and checkOff ignores repeats. RailWay has no case in checkOff, so that call
            // changes no tick but still re-runs CheckList.Update.
            if (detectCollision(Station.Cafe, false))
                CheckList.checkOff(ObjectiveType.Cafe);
            if (detectCollision(Station.Toilet, false))
                CheckList.checkOff(ObjectiveType.Toilet);
            if (detectCollision(Station.TicketCounter, false))
                CheckList.checkOff(ObjectiveType.TicketCounter);
            if (detectCollision(Station.Phone, false))
                CheckList.checkOff(ObjectiveType.Phone);
            if (detectCollision(Station.ATM, false))
                CheckList.checkOff(ObjectiveType.ATM);
            if (detectCollision(Station.Info, false))
                CheckList.checkOff(ObjectiveType.Info);
            if (detectCollision(Station.RailWay, false))
                CheckList.checkOff(ObjectiveType.RailWay);



            // Holding right shift keeps drag at 0.9, raising top speed to 3.6 pixels per update
            // against about 0.93 at 0.7.
            if (Keyboard.IsKeyPressed(Keyboard.Key.RShift))
                drag = 0.9f;
            else
                drag = 0.7f;

            if (!isRight)
                width = Texture.Size.X * -1;

            else
                width = Texture.Size.X;
            

        }

		public override void Draw(RenderWindow window)
		{
			base.Draw(window);
		}

        public void Stunned()
        {
        }
	}

}
