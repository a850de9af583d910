// Stand-in for SFML.Net's SFML.Audio, which NuGet does not serve: only the members the game
// calls, each handed on to Debian's native CSFML 2.5 (libcsfml-audio) by P/Invoke.
using System;
using System.Runtime.InteropServices;
using SFML.Graphics;

namespace SFML.Audio
{
    public class SoundBuffer
    {
        internal readonly IntPtr Handle;

        public SoundBuffer(string filename)
        {
            // A file that fails to load throws a plain Exception here, after backslashes are
            // turned into slashes, where SFML.Net throws its LoadingFailedException for the path
            // as given.
            Handle = Resource.Load(filename, sfSoundBuffer_createFromFile);
        }

        [DllImport("csfml-audio")] static extern IntPtr sfSoundBuffer_createFromFile(string filename);
    }

    public class Sound
    {
        readonly IntPtr handle = sfSound_create();
        /// <summary>
        /// Held so that the buffer lives as long as the sound that plays it.
        /// </summary>
        readonly SoundBuffer buffer;

        public Sound(SoundBuffer buffer)
        {
            this.buffer = buffer;
            sfSound_setBuffer(handle, buffer.Handle);
        }

        public float Volume { get; set { field = value; sfSound_setVolume(handle, value); } } = 100;

        public void Play() => sfSound_play(handle);

        [DllImport("csfml-audio")] static extern IntPtr sfSound_create();
        [DllImport("csfml-audio")] static extern void sfSound_setBuffer(IntPtr sound, IntPtr buffer);
        [DllImport("csfml-audio")] static extern void sfSound_setVolume(IntPtr sound, float volume);
        [DllImport("csfml-audio")] static extern void sfSound_play(IntPtr sound);
    }

    public class Music
    {
        readonly IntPtr handle;

        public Music(string filename)
        {
            handle = Resource.Load(filename, sfMusic_createFromFile);
        }

        public bool Loop { get; set { field = value; sfMusic_setLoop(handle, value ? 1 : 0); } }

        public float Volume { get; set { field = value; sfMusic_setVolume(handle, value); } } = 100;

        public void Play() => sfMusic_play(handle);

        [DllImport("csfml-audio")] static extern IntPtr sfMusic_createFromFile(string filename);
        [DllImport("csfml-audio")] static extern void sfMusic_setLoop(IntPtr music, int loop);
        [DllImport("csfml-audio")] static extern void sfMusic_setVolume(IntPtr music, float volume);
        [DllImport("csfml-audio")] static extern void sfMusic_play(IntPtr music);
    }
}
