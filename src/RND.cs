/*
 * Wraps one shared Random, seeded from the current millisecond (0 to 999), behind static helpers.
 * Integer upper bounds are exclusive, so GetInt(3) yields 0, 1 or 2. GetFloat(min, max) scales a
 * value in [0, 1) by max - min and adds min.
 */
using System;

namespace SFML
{
    static public class RND
    {
        static private Random rnd;

        static RND()
        {
            rnd = new Random(DateTime.Now.Millisecond);
        }

        static public int GetInt(int max)
        {
            return rnd.Next(0, max);
        }

        static public int GetInt(int min, int max)
        {
            return rnd.Next(min, max);
        }

        static public float GetFloat()
        {
            return (float)rnd.NextDouble();
        }

        static public float GetFloat(float max)
        {
            return (float)(rnd.NextDouble() * max);
        }

        static public float GetFloat(float min, float max)
        {
            float range = max - min;
            return (float)(rnd.NextDouble() * range) + min;
        }

    }
}
