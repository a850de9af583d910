/*
 * Builds the station's fixed building sprites, each given a texture, scale and position by its
 * type relative to the desktop resolution. It also keeps a static checklist whose ticks appear as
 * objectives are reached. CheckList.initialize must run before checkOff, Update or Draw, because
 * they look ticks up by string key. checkOff shows one tick and then re-runs Update. Update sets
 * done only when every tick is visible and then swaps the checklist background.
 */
using SFML.Graphics;
using SFML.Window;
using SFML.Audio;
using System.Collections.Generic;

namespace SFML
{
    /// <summary>
    /// A drawable building sprite. Update does nothing here, and Draw renders the sprite itself, so
    /// subclasses can override either.
    /// </summary>
    public class Objective : Sprite
    {
        public bool Solid = true;

        public ObjectiveType Type;
        public Objective(ObjectiveType type)
        {
            Type = type;
            // Most positions subtract the scaled texture size, so the sprite's bottom-right corner
            // lands on the given screen point. For example, Toilet's corner sits at 0.775 of the
            // width and at the bottom edge.
            switch (type)
            {

                case ObjectiveType.TicketCounter:
                    Texture = Assets.GetImage("ticketbooth.png");
                    Scale = new Vector2f(0.8f, 0.8f);
                    // The bottom-right corner sits at the point (width / 1.6, height / 2).
                    Position = new Vector2f(VideoMode.DesktopMode.Width / 1.6f - Scale.X * Texture.Size.X, VideoMode.DesktopMode.Height / 2f - Scale.Y * Texture.Size.Y);
                    break;
                case ObjectiveType.Toilet:
                    Texture = Assets.GetImage("building_toilet_transparent.png");
                    Scale = new Vector2f(0.5f, 0.5f);
                    Position = new Vector2f(VideoMode.DesktopMode.Width * 0.775f - Scale.X * Texture.Size.X, VideoMode.DesktopMode.Height - Scale.Y * Texture.Size.Y);
                    break;
                case ObjectiveType.Cafe:
                    Texture = Assets.GetImage("building_cafe._transparent.png");
                    Scale = new Vector2f(0.5f, 0.5f);
                    // Y is 0, so the cafe touches the top edge. Only its right edge is placed by
                    // the width fraction.
                    Position = new Vector2f(VideoMode.DesktopMode.Width * 0.43f - Scale.X * Texture.Size.X, 0);
                    break;
                case ObjectiveType.ATM:
                    Texture = Assets.GetImage("building_ATM_transparent.png");
                    Scale = new Vector2f(0.5f, 0.5f);
                    Position = new Vector2f(VideoMode.DesktopMode.Width * 0.604f - Scale.X * Texture.Size.X, VideoMode.DesktopMode.Height - Scale.Y * Texture.Size.Y);
                    break;
                case ObjectiveType.Phone:
                    Texture = Assets.GetImage("building_phone_transparent.png");
                    Scale = new Vector2f(0.5f, 0.5f);
                    Position = new Vector2f(VideoMode.DesktopMode.Width * 0.775f - Scale.X * Texture.Size.X, 0);
                    break;
                case ObjectiveType.Info:
                    Texture = Assets.GetImage("building_information_transparent.png");
                    Scale = new Vector2f(0.5f, 0.5f);
                    Position = new Vector2f(VideoMode.DesktopMode.Width * 0.43f - Scale.X * Texture.Size.X, VideoMode.DesktopMode.Height - Scale.Y * Texture.Size.Y);
                    break;
                case ObjectiveType.RailWay:
                    Texture = Assets.GetImage("train_tracks.png");
                    // The Y scale stretches the track texture to exactly the desktop height. The X
                    // scale stays at 0.4 of the texture width.
                    Scale = new Vector2f(0.4f, (float)(VideoMode.DesktopMode.Height) / Texture.Size.Y);
                    // The offset is 0.8 texture widths, twice the scaled width of 0.4. This track
                    // spans from W - 0.8tx to W - 0.4tx, right beside RailWayExtra, which ends at
                    // the screen edge.
                    Position = new Vector2f(VideoMode.DesktopMode.Width - 0.8f * (Texture.Size.X), 0);
                    break;
                case ObjectiveType.RailWayExtra:
                    Texture = Assets.GetImage("train_tracks.png");
                    Scale = new Vector2f(0.4f, (float)(VideoMode.DesktopMode.Height) / Texture.Size.Y);
                    // The right edge sits exactly on the screen's right edge.
                    Position = new Vector2f(VideoMode.DesktopMode.Width - Scale.X * Texture.Size.X, 0);
                    break;
                case ObjectiveType.Entrance:
                    Texture = Assets.GetImage("prototype_entrance.png");
                    Scale = new Vector2f(0.125f, 0.125f);
                    // X is a fixed 250 pixels whatever the resolution. Only the bottom edge is
                    // placed at half the screen height.
                    Position = new Vector2f(250, VideoMode.DesktopMode.Height / 2f - Scale.Y * Texture.Size.Y);
                    break;

                // Any type without a case gets a crate whose bottom-right corner sits at the
                // screen centre.
                default:
                    Texture = Assets.GetImage("crate.png");
                    Scale = new Vector2f(0.125f, 0.125f);
                    Position = new Vector2f(VideoMode.DesktopMode.Width / 2f - Scale.X * Texture.Size.X, VideoMode.DesktopMode.Height / 2f - Scale.Y * Texture.Size.Y);
                    break;
            }
            // Enables filtering on the chosen texture so the scaled-down sprite is smoothed rather
            // than blocky.
            Texture.Smooth = true;
        }

        public virtual void Update(float delta)
        {
        }

        public virtual void Draw(RenderWindow window, float delta)
        {
            window.Draw(this);
        }
    }

    /// <summary>
    /// Static checklist shared by every caller. Its field initializers load the sound and textures
    /// the first time the class is used.
    /// </summary>
    public static class CheckList
    {
        static public Sound scribble = Assets.GetSound("cut pencil sound.wav");

        static public Sprite checkList = new Sprite();

        static public Dictionary<string, Sprite> ticks = new Dictionary<string, Sprite>();
        static public Texture tickTexture = Assets.GetImage("checklist_tick.png");
        static public Texture checklist1 = Assets.GetImage("black_part_before.png");
        static public Texture checklist2 = Assets.GetImage("black_part_after.png");
        
        static public int flashCounter = 0;

        /// <summary>
        /// Recomputed by Update. It is true only while every tick is shown at full scale.
        /// </summary>
        static public bool done;
        /// <summary>
        /// A tick counts as checked exactly when its X scale equals this value, so the same vector
        /// marks both its size and its state.
        /// </summary>
        static public Vector2f scale = new Vector2f(0.6f, 0.6f);

        public static void initialize()
        {
            scribble.Volume = 70;

            checklist1.Smooth = true;
            checklist2.Smooth = true;

            checkList.Texture = checklist1;
            // The scale is computed from checklist2's size, so once Update swaps in checklist2 it
            // fills the desktop exactly. checklist1 fills it only if both textures share
            // dimensions.
            checkList.Scale = new Vector2f((float)VideoMode.DesktopMode.Width / checklist2.Size.X, (float)VideoMode.DesktopMode.Height / checklist2.Size.Y);


            // create the toilet tick
            Sprite toiletTick = new Sprite(tickTexture);

            // The ticks are stacked down the left side at shrinking fractions of the screen height
            // (1/20, 1/10, 1/7, ...), so each lines up with one row of the checklist art.
            toiletTick.Position = new Vector2f(VideoMode.DesktopMode.Width / 40, VideoMode.DesktopMode.Height / 20);

            ticks.Add("toilet", toiletTick);

            // create the cafe tick
            Sprite cafeTick = new Sprite(tickTexture);

            cafeTick.Position = new Vector2f(VideoMode.DesktopMode.Width / 40, VideoMode.DesktopMode.Height / 10);

            ticks.Add("cafe", cafeTick);

            // create the ticket tick
            Sprite ticketTick = new Sprite(tickTexture);

            ticketTick.Position = new Vector2f(VideoMode.DesktopMode.Width / 40, VideoMode.DesktopMode.Height / 7);

            ticks.Add("ticket", ticketTick);

            // create the atm tick
            Sprite ATMTick = new Sprite(tickTexture);

            ATMTick.Position = new Vector2f(VideoMode.DesktopMode.Width / 38, VideoMode.DesktopMode.Height / 5.4f);

            ticks.Add("atm", ATMTick);

            // create the phone tick
            Sprite phoneTick = new Sprite(tickTexture);

            phoneTick.Position = new Vector2f(VideoMode.DesktopMode.Width / 36, VideoMode.DesktopMode.Height / 4.3f);

            ticks.Add("phone", phoneTick);

            // create the information desk tick
            Sprite informationTick = new Sprite(tickTexture);

            informationTick.Position = new Vector2f(VideoMode.DesktopMode.Width / 35, VideoMode.DesktopMode.Height / 3.6f);

            ticks.Add("info", informationTick);


            // Every tick starts at zero scale. This hides it and also marks it unchecked for
            // Update and checkOff.
            foreach (Sprite sprite in ticks.Values)
            {
                sprite.Scale = new Vector2f(0, 0);
            }
        }

        public static void Update()
        {
            // Update assumes the list is complete, then clears done if any tick is still hidden,
            // so all six must be shown. The texture swap is one-way: Update never sets checklist1
            // back.
            done = true;
            foreach (Sprite sprite in ticks.Values)
            {
                if (sprite.Scale.X != scale.X)
                {
                    done = false;
                }
            }
            if (done)
            {
                checkList.Texture = checklist2;
            }
        }

        public static void checkOff(ObjectiveType building)
        {
            // The scale test makes each tick play the scribble sound only once, and repeated
            // contact does nothing. Types without a case, such as RailWay, change no tick, but
            // Update still runs afterwards.
            switch (building)
            {
                case ObjectiveType.TicketCounter:
                    if (ticks["ticket"].Scale.X != scale.X)
                    {
                        ticks["ticket"].Scale = scale;
                        scribble.Play();
                    }

                    break;
                case ObjectiveType.Toilet:
                    if (ticks["toilet"].Scale.X != scale.X)
                    {
                        ticks["toilet"].Scale = scale;
                        scribble.Play();
                    }
                    break;
                case ObjectiveType.Cafe:
                    if (ticks["cafe"].Scale.X != scale.X)
                    {
                        ticks["cafe"].Scale = scale;
                        scribble.Play();
                    }
                    break;
                case ObjectiveType.Info:
                    if (ticks["info"].Scale.X != scale.X)
                    {
                        ticks["info"].Scale = scale;
                        scribble.Play();
                    }
                    break;
                case ObjectiveType.ATM:
                    if (ticks["atm"].Scale.X != scale.X)
                    {
                        ticks["atm"].Scale = scale;
                        scribble.Play();
                    }
                    break;
                case ObjectiveType.Phone:
                    if (ticks["phone"].Scale.X != scale.X)
                    {
                        ticks["phone"].Scale = scale;
                        scribble.Play();
                    }
                    break;
                case ObjectiveType.Entrance:
                    break;
            }
            Update();
        }

        /// <summary>
        /// The checklist is drawn first so the ticks appear on top of it.
        /// </summary>
        public static void Draw(RenderWindow window)
        {
            window.Draw(checkList);
            foreach (Sprite sprite in ticks.Values)
                window.Draw(sprite);
        }
    }
}
