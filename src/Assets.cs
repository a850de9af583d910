/*
 * Loads textures, sounds, music, fonts and text lines from fixed subfolders of a relative Assets
 * directory, joining paths with backslashes. Every loader wraps the SFML or File call in try/catch
 * and rethrows a plain Exception naming only the file. The original exception is not passed on, so
 * its details are lost to callers.
 */
using System;
using SFML;
using SFML.Audio;
using SFML.Graphics;
using System.IO;

namespace SFML
{
    /// <summary>
    /// A class to manage all our assets
    /// </summary>
    public static class Assets
    {
        public static void Initialize()
        {

        }
        
        public static Texture GetImage(string fileName)
        {
            try
            {
                return new Texture("Assets\\Textures\\" + fileName);
            }
            catch (Exception)
            {
                throw new Exception("Resource " + fileName + "Does not exist");
            }
        }

        public static Sound GetSound(string fileName) 
        {
            try
            {
                // Each call builds a new SoundBuffer and Sound, so every caller gets its own
                // independent sound.
                return new Sound(new SoundBuffer("Assets\\Audio\\" + fileName));
            }
            catch (Exception)
            {
                throw new Exception("Resource " + fileName + "Does not exist");
            }
        }

        public static Music GetMusic(string fileName)
        {
            try
            {
                // SFML Music streams from the file while playing instead of loading it all up
                // front.
                return new Music("Assets\\Audio\\" + fileName);
            }
            catch (Exception)
            {
                throw new Exception("Resource " + fileName + "Does not exist");
            }
        }

        public static Font GetFont(string fileName)
        {
            try
            {
                return new Font("Assets\\Font\\" + fileName);
            }
            catch (Exception)
            {
                throw new Exception("Resource " + fileName + "Does not exist");
            }
        }

        public static string[] GetTextFile(string fileName)
        {
            try
            {
                // Returns one string per line of the file.
                return File.ReadAllLines("Assets\\Text\\" + fileName);
            }
            catch (Exception)
            {
                throw new Exception("Resource " + fileName + "Does not exist");
            }
        }
    }
}
