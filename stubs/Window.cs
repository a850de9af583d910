// Stand-in for SFML.Net's SFML.Window (in its 2.1 form), which NuGet does not serve: only the
// members the game calls, each handed on to Debian's native CSFML 2.5 (libcsfml-window) by P/Invoke.
using System.Runtime.InteropServices;

namespace SFML.Window
{
    public struct Vector2f
    {
        public float X, Y;

        public Vector2f(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2f operator +(Vector2f a, Vector2f b) => new Vector2f(a.X + b.X, a.Y + b.Y);

        public static Vector2f operator *(Vector2f v, float factor) => new Vector2f(v.X * factor, v.Y * factor);
    }

    public struct Vector2u
    {
        public uint X, Y;
    }

    /// <summary>
    /// CSFML's sfVideoMode, passed by value; the desktop mode is read once, when first asked for.
    /// </summary>
    public struct VideoMode
    {
        public uint Width, Height, BitsPerPixel;

        public static VideoMode DesktopMode { get; } = sfVideoMode_getDesktopMode();

        [DllImport("csfml-window")] static extern VideoMode sfVideoMode_getDesktopMode();
    }

    [System.Flags]
    public enum Styles { Fullscreen = 8 }

    public static class Keyboard
    {
        /// <summary>
        /// Numbered as CSFML's sfKeyCode; Return is sfKeyEnter.
        /// </summary>
        public enum Key { A = 0, D = 3, S = 18, W = 22, Escape = 36, RShift = 42, Space = 57, Return = 58, Left = 71, Right = 72, Up = 73, Down = 74 }

        public static bool IsKeyPressed(Key key) => sfKeyboard_isKeyPressed(key) != 0;

        [DllImport("csfml-window")] static extern int sfKeyboard_isKeyPressed(Key key);
    }
}
