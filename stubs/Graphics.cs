// Stand-in for SFML.Net's SFML.Graphics (in its 2.1 form), which NuGet does not serve: only the
// members the game calls, each handed on to Debian's native CSFML 2.5 (libcsfml-graphics) by P/Invoke.
using System;
using System.Runtime.InteropServices;
using SFML.Window;

namespace SFML.Graphics
{
    /// <summary>
    /// Opens a file through a CSFML loader, with Windows' backslashes read as slashes, and throws
    /// when CSFML cannot load it.
    /// </summary>
    internal static class Resource
    {
        public static IntPtr Load(string path, Func<string, IntPtr> load)
        {
            // This differs from SFML.Net in two ways: the path has its backslashes turned into
            // slashes before CSFML sees it, and a null handle throws a plain Exception rather than
            // SFML.Net's LoadingFailedException.
            IntPtr handle = load(path.Replace('\\', '/'));
            if (handle == IntPtr.Zero)
                throw new Exception("Failed to load " + path);
            return handle;
        }
    }

    public struct Color
    {
        public byte R, G, B, A;

        public Color(byte r, byte g, byte b) : this(r, g, b, 255) { }

        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public static readonly Color Red = new Color(255, 0, 0);
    }

    public struct FloatRect
    {
        public float Left, Top, Width, Height;

        public FloatRect(float left, float top, float width, float height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// True only where the two areas overlap; a negative width or height spans the other way.
        /// </summary>
        public bool Intersects(FloatRect other)
        {
            float left = Math.Max(Math.Min(Left, Left + Width), Math.Min(other.Left, other.Left + other.Width));
            float right = Math.Min(Math.Max(Left, Left + Width), Math.Max(other.Left, other.Left + other.Width));
            float top = Math.Max(Math.Min(Top, Top + Height), Math.Min(other.Top, other.Top + other.Height));
            float bottom = Math.Min(Math.Max(Top, Top + Height), Math.Max(other.Top, other.Top + other.Height));
            return left < right && top < bottom;
        }
    }

    public class Texture
    {
        internal readonly IntPtr Handle;

        public Texture(string filename)
        {
            Handle = Resource.Load(filename, path => sfTexture_createFromFile(path, IntPtr.Zero));
        }

        public Vector2u Size => sfTexture_getSize(Handle);

        public bool Smooth { get; set { field = value; sfTexture_setSmooth(Handle, value ? 1 : 0); } }

        [DllImport("csfml-graphics")] static extern IntPtr sfTexture_createFromFile(string filename, IntPtr area);
        [DllImport("csfml-graphics")] static extern Vector2u sfTexture_getSize(IntPtr texture);
        [DllImport("csfml-graphics")] static extern void sfTexture_setSmooth(IntPtr texture, int smooth);
    }

    public class Font
    {
        internal readonly IntPtr Handle;

        public Font(string filename)
        {
            Handle = Resource.Load(filename, sfFont_createFromFile);
        }

        [DllImport("csfml-graphics")] static extern IntPtr sfFont_createFromFile(string filename);
    }

    public class Sprite
    {
        internal readonly IntPtr Handle = sfSprite_create();

        public Sprite() { }

        public Sprite(Texture texture)
        {
            Texture = texture;
        }

        /// <summary>
        /// Setting a texture shows the whole of it.
        /// </summary>
        public Texture Texture { get; set { field = value; sfSprite_setTexture(Handle, value.Handle, 1); } }

        public Vector2f Position { get; set { field = value; sfSprite_setPosition(Handle, value); } }

        public Vector2f Scale { get; set { field = value; sfSprite_setScale(Handle, value); } } = new Vector2f(1, 1);

        public Vector2f Origin { get; set { field = value; sfSprite_setOrigin(Handle, value); } }

        public Color Color { get; set { field = value; sfSprite_setColor(Handle, value); } } = new Color(255, 255, 255);

        [DllImport("csfml-graphics")] static extern IntPtr sfSprite_create();
        [DllImport("csfml-graphics")] static extern void sfSprite_setTexture(IntPtr sprite, IntPtr texture, int resetRect);
        [DllImport("csfml-graphics")] static extern void sfSprite_setPosition(IntPtr sprite, Vector2f position);
        [DllImport("csfml-graphics")] static extern void sfSprite_setScale(IntPtr sprite, Vector2f scale);
        [DllImport("csfml-graphics")] static extern void sfSprite_setOrigin(IntPtr sprite, Vector2f origin);
        [DllImport("csfml-graphics")] static extern void sfSprite_setColor(IntPtr sprite, Color color);
    }

    public class Text
    {
        internal readonly IntPtr Handle = sfText_create();

        public Text(string str, Font font)
        {
            DisplayedString = str;
            Font = font;
        }

        public string DisplayedString { get; set { field = value; sfText_setString(Handle, value); } }

        public Font Font { get; set { field = value; sfText_setFont(Handle, value.Handle); } }

        /// <summary>
        /// The getter gives 0 until a size is set, unlike SFML.Net, which reads the native size
        /// back (30 on a new Text).
        /// </summary>
        public uint CharacterSize { get; set { field = value; sfText_setCharacterSize(Handle, value); } }

        public Color Color { get; set { field = value; sfText_setFillColor(Handle, value); } }

        public Vector2f Position { get; set { field = value; sfText_setPosition(Handle, value); } }

        [DllImport("csfml-graphics")] static extern IntPtr sfText_create();
        [DllImport("csfml-graphics")] static extern void sfText_setString(IntPtr text, string str);
        [DllImport("csfml-graphics")] static extern void sfText_setFont(IntPtr text, IntPtr font);
        [DllImport("csfml-graphics")] static extern void sfText_setCharacterSize(IntPtr text, uint size);
        [DllImport("csfml-graphics")] static extern void sfText_setFillColor(IntPtr text, Color color);
        [DllImport("csfml-graphics")] static extern void sfText_setPosition(IntPtr text, Vector2f position);
    }

    public class RenderWindow
    {
        readonly IntPtr handle;

        public event EventHandler Closed;

        public RenderWindow(VideoMode mode, string title, Styles style)
        {
            handle = sfRenderWindow_create(mode, title, (uint)style, IntPtr.Zero);
        }

        public void SetVerticalSyncEnabled(bool enabled) => sfRenderWindow_setVerticalSyncEnabled(handle, enabled ? 1 : 0);

        public void SetFramerateLimit(uint limit) => sfRenderWindow_setFramerateLimit(handle, limit);

        public bool IsOpen() => sfRenderWindow_isOpen(handle) != 0;

        public void Close() => sfRenderWindow_close(handle);

        /// <summary>
        /// Takes every waiting event off the window, raising Closed for a close request.
        /// </summary>
        public void DispatchEvents()
        {
            Event e = new Event();
            // Any event whose type is not 0 is read and dropped here, whereas SFML.Net raises the
            // matching event (KeyPressed, Resized and the rest) for each one.
            while (sfRenderWindow_pollEvent(handle, ref e) != 0)
                if (e.Type == 0)
                    Closed?.Invoke(this, EventArgs.Empty);
        }

        public void Clear(Color color) => sfRenderWindow_clear(handle, color);

        public void Draw(Sprite sprite) => sfRenderWindow_drawSprite(handle, sprite.Handle, IntPtr.Zero);

        public void Draw(Text text) => sfRenderWindow_drawText(handle, text.Handle, IntPtr.Zero);

        public void Display() => sfRenderWindow_display(handle);

        /// <summary>
        /// CSFML's 24-byte sfEvent union, whose first int is its type (0: closed).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 24)]
        struct Event
        {
            public int Type;
        }

        [DllImport("csfml-graphics")] static extern IntPtr sfRenderWindow_create(VideoMode mode, string title, uint style, IntPtr settings);
        [DllImport("csfml-graphics")] static extern void sfRenderWindow_setVerticalSyncEnabled(IntPtr window, int enabled);
        [DllImport("csfml-graphics")] static extern void sfRenderWindow_setFramerateLimit(IntPtr window, uint limit);
        [DllImport("csfml-graphics")] static extern int sfRenderWindow_isOpen(IntPtr window);
        [DllImport("csfml-graphics")] static extern void sfRenderWindow_close(IntPtr window);
        [DllImport("csfml-graphics")] static extern int sfRenderWindow_pollEvent(IntPtr window, ref Event e);
        [DllImport("csfml-graphics")] static extern void sfRenderWindow_clear(IntPtr window, Color color);
        [DllImport("csfml-graphics")] static extern void sfRenderWindow_drawSprite(IntPtr window, IntPtr sprite, IntPtr states);
        [DllImport("csfml-graphics")] static extern void sfRenderWindow_drawText(IntPtr window, IntPtr text, IntPtr states);
        [DllImport("csfml-graphics")] static extern void sfRenderWindow_display(IntPtr window);
    }
}
