/*
 * Walks one commuter sprite through the station. The constructor builds a route of objectives: a
 * start point, a random run of shops and services, and then the opposite end. CreateWaypoints
 * turns that route into screen points. Each frame, Update steps the sprite toward
 * Waypoints[WaypointNumber], pushes it off the railway areas, and sets Remove once the route or
 * the tased fade ends. Update and animate both use WaypointNumber. loadAnimations must fill the
 * static frame arrays before any commuter is animated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SFML.Audio;
using SFML.Graphics;
using SFML.Window;

namespace SFML
{
    public enum ObjectiveType { TicketCounter, Toilet, Cafe, ATM, Phone, Info, RailWay, RailWayExtra, Entrance};
    /// <summary>
    /// Deriving from Sprite lets Draw hand the commuter itself to the window, with Texture, Scale,
    /// Color and Position driving how it looks.
    /// </summary>
    public class Commuter : SFML.Graphics.Sprite
    {
        const float SCALE = 0.4f;
        public List<Objective> Objectives;
        public Objective CurrentObjective
        {
            get //read only implementation
            {
                // The constructor's CreateWaypoints call leaves CurrentObjectiveNum at
                // Objectives.Count - 1, so this returns the final objective unless something
                // resets the number.
                return Objectives[CurrentObjectiveNum];
            }
        }
        /// <summary>
        /// Only its length is used, to set how many intermediate points CreateWaypoints adds
        /// between two objectives.
        /// </summary>
        private Vector2f[] falseObjectives;
        private List<Vector2f> Waypoints;

        /// <summary>
        /// Distance in pixels a solid collision pushes the sprite back on each call.
        /// </summary>
        float bounce = 1.5f;

        public int CurrentObjectiveNum = 0;
        public bool Remove = false;
        /// <summary>
        /// Starts at 1 because the sprite is placed on Waypoints[0], and animate compares
        /// Waypoints[WaypointNumber] with the one before it.
        /// </summary>
        public int WaypointNumber = 1;

        /// <summary>
        /// When set, animate shows the zap frames, keeps the commuter resting and eventually fades
        /// it out.
        /// </summary>
        public bool beingTased;

        private bool resting = false;

        private float speed = 1f;
        /// <summary>
        /// Counts tased frames; after 50 of them, alpha drops by 3 per frame, so 255 reaches 0
        /// after 85 more frames and Remove is set.
        /// </summary>
        int deathPause = 0;
        float alpha = 255f;
        /// <summary>
        /// Negative while facing left, matching the mirrored sprite scale.
        /// </summary>
        public float width;

        public static Texture[] texturesWalk;
        public static Texture[] texturesZap;

        Texture idleTexture;
       

        /// <summary>
        /// counter goes up before it is compared, so with a delay of 1 the walk frame advances on
        /// every animated Update.
        /// </summary>
        float animationDelay = 1f;
        float counter = 0f;

        int indexWalk;
        int indexZap;
        bool isRight = true;

        Vector2f spriteScale = new Vector2f(SCALE, SCALE);
      

        public Commuter(string spawn)
        {
            // Speed is the largest distance the sprite moves in one Update, drawn between 0.4 and
            // 1.1.
            speed = RND.GetFloat(SCALE, 1.1f);
          
            idleTexture = Assets.GetImage("Animations//person_nohat_idle.png");
            idleTexture.Smooth = true;
            Texture = idleTexture;
            Scale = spriteScale;
            Origin = new Vector2f(Texture.Size.X / 2, Texture.Size.Y / 2);
            // Overwritten by the first waypoint at the end of the constructor.
            Position = Station.Entrance.Position;

            width = Texture.Size.X;

            Waypoints = new List<Vector2f>();
            Objectives = new List<Objective>();
            // Any other spawn string adds no start or end objective, leaving only the random
            // stops.
            if (spawn == "Entrance")
            {
                Objectives.Add(Station.Entrance);
            }
            else if (spawn == "Train")
            {
                Objectives.Add(Station.RailWay);
            }

            int numObjs = RND.GetInt(1, 4);
            for (int i = 0; i < numObjs; i++)
            {
                // Values 0 to 5 each map to one stop, and any other value adds nothing. The same
                // stop can be drawn again, and repeats are kept.
                int obj = RND.GetInt(0,6);
                if (obj == 0)
                {
                    Objectives.Add(Station.Cafe);
                }
                else if (obj == 1)
                {
                    Objectives.Add(Station.TicketCounter);
                }
                else if (obj == 2)
                {
                    Objectives.Add(Station.Toilet);
                }
                else if (obj == 3)
                {
                    Objectives.Add(Station.ATM);
                }
                else if (obj == 4)
                {
                    Objectives.Add(Station.Info);
                }
                else if (obj == 5)
                {
                    Objectives.Add(Station.Phone);
                }
            }

            // The route ends at the opposite end from where it began: entrance spawns finish at
            // the railway, and train spawns finish at the entrance.
            if (spawn == "Entrance")
            {
                Objectives.Add(Station.RailWay);
            }
            else if (spawn == "Train")
            {
                Objectives.Add(Station.Entrance);
            }
            CreateWaypoints(Objectives);
            Position = Waypoints[0];
        }


        /// <summary>
        /// Walks consecutive pairs of objectives using CurrentObjectiveNum as the index, so it
        /// needs that number at 0 when called. For each pair it adds scattered in-between points,
        /// then the next objective's point.
        /// </summary>
        private void CreateWaypoints(List<Objective> obj)
        {
            AddObjectiveAsWayPoint(obj[0]);
            for (int i = 0; i < obj.Count - 1; i++)
            {
                CurrentObjectiveNum++;
                // Both ends are bottom-right corners (Position plus scaled texture size), while
                // the objective points themselves come from AddObjectiveAsWayPoint.
                Vector2f objectivePos = new Vector2f(obj[CurrentObjectiveNum - 1].Position.X + obj[CurrentObjectiveNum - 1].Scale.X * obj[CurrentObjectiveNum - 1].Texture.Size.X, obj[CurrentObjectiveNum - 1].Position.Y + obj[CurrentObjectiveNum - 1].Scale.Y * obj[CurrentObjectiveNum - 1].Texture.Size.Y);
                Vector2f objectivePosNext = new Vector2f(obj[CurrentObjectiveNum].Position.X + obj[CurrentObjectiveNum].Scale.X * obj[CurrentObjectiveNum].Texture.Size.X, obj[CurrentObjectiveNum].Position.Y + obj[CurrentObjectiveNum].Scale.Y * obj[CurrentObjectiveNum].Texture.Size.Y);

                Vector2f subtract = MathHelper.SubtractVector(objectivePosNext, objectivePos);
                float length = MathHelper.GetVectorLength(subtract);
                int steps = RND.GetInt(4, 7);

                float stepLength = length / steps;

                // With steps = 5 the array length is 4 and j runs 1..2. That gives two points, at
                // 1/5 and 2/5 of the corner-to-corner distance.
                falseObjectives = new Vector2f[steps - 1];

                for (int j = 1; j < falseObjectives.Length - 1; j++)
                {
                    Vector2f subVector = MathHelper.MakeVectorLength(subtract, j * stepLength);
                    subVector = MathHelper.AddVectors(subVector, objectivePos);
                    // Each in-between point is shifted by up to 100 pixels on each axis.
                    subVector = MathHelper.AddVectors(subVector, new Vector2f(RND.GetFloat(-100, 100), RND.GetFloat(-100, 100)));
                    Waypoints.Add(subVector);
                }

                AddObjectiveAsWayPoint(obj[CurrentObjectiveNum]);
            }
        }

        private void AddObjectiveAsWayPoint(Objective obj)
        {
            // The railway gets a random point inside its scaled rectangle, so commuters stop at
            // different places on it; other objectives use their Position exactly.
            if (obj == Station.RailWay)
            {
                Vector2f rndPlatform = new Vector2f(RND.GetFloat(obj.Position.X, obj.Position.X + obj.Scale.X * obj.Texture.Size.X), RND.GetFloat(obj.Position.Y, obj.Position.Y + obj.Scale.Y * obj.Texture.Size.Y));
                Waypoints.Add(rndPlatform);
            }
            else
            {
                Waypoints.Add(obj.Position);
            }
        }

        public void Move(Objective obj)
        {
        }

        public virtual void Update(float delta)
        {
            animate();

            // A draw below 1 out of 0–3000 makes the commuter stop for a while.
            if (RND.GetFloat(0, 3000) < 1f)
                resting = true;

            if (!resting)
            {
                // Once Remove is set, WaypointNumber can equal Waypoints.Count and this index
                // would throw, so Update must not be called after that.
                Vector2f nextObjective = Waypoints[WaypointNumber];
                Vector2f difference = MathHelper.SubtractVector(nextObjective, Position);

                //detect collision with platform
                if (detectCollision(Station.RailWay, Station.RailWay.Solid))
                {
                    // detectCollision has already pushed the sprite back; resting also halts it
                    // until a later draw ends the rest.
                    if (Station.RailWay.Solid)
                        resting = true;

                }

                //trigger StationRailwayExtra so nobody goes over the train.
                if (detectCollision(Station.RailWayExtra, true))
                {
                    // RailWayExtra always acts as solid. It also shifts the sprite 20 pixels left
                    // and skips ahead one waypoint.
                    Position = MathHelper.AddVectors(Position, new Vector2f(-20f, 0f));
                    WaypointNumber++;
                }

                if (MathHelper.GetVectorLength(difference) > 1f)
                {
                    // Clamps the step to speed. Within 1 pixel the waypoint counts as reached and
                    // the index moves on.
                    difference = MathHelper.MaxVectorLength(difference, speed);
                    Position = MathHelper.AddVectors(Position, difference);

                }
                else
                {
                    WaypointNumber++;
                }

                if (WaypointNumber >= Waypoints.Count)
                {
                    Remove = true;
                }

                if (Objectives[Objectives.Count - 1] == Station.RailWay)
                {
                    // True for the last four waypoint indexes, Count - 4 to Count - 1. On each
                    // such frame there is a 1% chance speed jumps to 1.8.
                    if (WaypointNumber > Waypoints.Count - 5) //the five before last waypoint
                    {
                        if (RND.GetFloat() < 0.01f)
                            speed = 1.8f;
                    }


                }
            }
            else
            {

                // A draw below 1 out of 0–200 ends the rest.
                if (RND.GetFloat(0, 200f) < 1f)
                {

                    resting = false;
                }
            }
        }

        /// <summary>
        /// Treats Position as the top-left of a box sized by the scaled texture and tests it
        /// against the building's scaled rectangle. The top, left, right and bottom cases are
        /// checked in that order. The first match pushes the sprite back by bounce when solid and
        /// returns true. Example: Position.Y 95 with scaled height 10 gives Bottom 105 against a
        /// top of 100, so the top case moves Y to 93.5.
        /// </summary>
        public bool detectCollision(Objective building, bool solid)
        {
            // Math.Abs keeps the width positive while the sprite is mirrored by a negative X
            // scale.
            float Right = Position.X + Texture.Size.X * Math.Abs(Scale.X);
            float Bottom = Position.Y + Texture.Size.Y * Scale.Y;
            float BuildingBottom = building.Position.Y + building.Texture.Size.Y * building.Scale.Y;
            float BuildingRight = building.Position.X + building.Texture.Size.X * building.Scale.X;

            if ((Bottom >= building.Position.Y && Right >= building.Position.X && Position.X <= BuildingRight) && Position.Y < building.Position.Y) //Bottom of player is in "line" with the top of the building
            {
                if (solid)
                    Position = new Vector2f(Position.X, Position.Y - bounce);
                return true;
            }

            if ((Bottom >= building.Position.Y && Right >= building.Position.X && Position.X < building.Position.X) && Position.Y <= building.Position.Y + building.Texture.Size.Y * building.Scale.Y) //Right side of player is in "line" with left of building
            {
                if (solid)
                    Position = new Vector2f(Position.X - bounce, Position.Y);

                return true;
            }

            if ((Bottom >= building.Position.Y && Position.X <= BuildingRight && Right > BuildingRight) && Position.Y <= BuildingBottom) //Left side of player is in "line" with right of building
            {
                if (solid)
                    Position = new Vector2f(Position.X + bounce, Position.Y);

                return true;
            }

            if ((Position.X <= BuildingRight && Right >= building.Position.X && Position.Y <= BuildingBottom) && Bottom > BuildingBottom) //Top side of player is in "line" with bottom of building
            {
                if (solid)
                    Position = new Vector2f(Position.X, Position.Y + bounce);

                return true;
            }

            return false;
        }

        public static void loadAnimations()
        {
            texturesWalk = new Texture[30];
            texturesZap = new Texture[5];


            // Frames load from index 0: 30 walk images and 5 zap images.
            for (int i = 0; i < texturesWalk.Count(); i++)
            {
                texturesWalk[i] = Assets.GetImage("Animations\\person_nohat_walk" + i + ".png");
                texturesWalk[i].Smooth = true;
            }
            for (int i = 0; i < texturesZap.Count(); i++)
            {
                texturesZap[i] = Assets.GetImage("Animations\\person_flailing" + i + ".png");
                texturesZap[i].Smooth = true;
            }
        }

        private void animate()
        {
            // Facing comes from the direction between the previous and current target waypoints,
            // not from the last movement.
            if (Waypoints[WaypointNumber].X < Waypoints[WaypointNumber - 1].X)
            {
                spriteScale.X = -SCALE;
                width = Texture.Size.X * -1;
            }
            else
            {
                spriteScale.X = SCALE;
                width = Texture.Size.X;
            }
            if (!resting && !beingTased)
            {
                counter++;
                if (counter == animationDelay)
                {
                    Texture = texturesWalk[indexWalk];
                    // The new scale, including a flip, is applied only when a walk frame changes.
                    Scale = spriteScale;
                    indexWalk++;
                    if (indexWalk == 30) indexWalk = 0;
                    counter = 0;
                }
            }
            else if (beingTased == true)
            {
                deathPause++;
                // The zap frames cycle every frame, with no delay counter.
                Texture = texturesZap[indexZap];
                resting = true;
                indexZap++;
                if (indexZap == 5) indexZap = 0;
                if (deathPause >= 50)
                {
                    // The colour is applied before alpha decreases, so each frame shows the
                    // previous frame's alpha.
                    Color = new Color(255, 255, 255, (byte)alpha);
                    alpha -= 3;
                    if (alpha <= 0) Remove = true;
                }
            }
            else if (!beingTased)
            {
                // Shown whenever the commuter rests without being tased.
                Texture = idleTexture;
            }
        }

        public virtual void Draw(RenderWindow window, float delta)
        {
            window.Draw(this);
        }
        public void Stunned()
        {
        }
    }
}
