using System;
using SFML.Window;
using SFML.Graphics;

namespace SFML
{
    /// <summary>
    /// A static class for math helping methods
    /// </summary>
    public static class MathHelper
    {
        //method to get the unit vector, to make complex direction vectors into a normalised form for movement
        public static Vector2f GetUnitVector(Vector2f vector)
        {
            // A zero vector gives a length of 0 and the result is NaN in both parts.
            float vectorLength = GetVectorLength(vector);

            Vector2f unitVector = new Vector2f(vector.X / vectorLength, vector.Y / vectorLength);

            return unitVector;
        }

        //method to get the length of a vector
        public static float GetVectorLength(Vector2f vector)
        {
            return (float)Math.Sqrt(Math.Pow(vector.X, 2) + Math.Pow(vector.Y, 2));
        }

        //Adds to vectors together (by adding their x and y coordinates together
        public static Vector2f AddVectors(Vector2f v1, Vector2f v2)
        {
            return new Vector2f(v1.X+v2.X, v1.Y+v2.Y);
        }

        //subtracts to vectors together (by subtracting their x and y coordinates together
        public static Vector2f SubtractVector(Vector2f v1, Vector2f v2)
        {
            return new Vector2f(v1.X-v2.X, v1.Y-v2.Y);
        }

        //multiplies a vector by a scalar
        public static Vector2f MultiplyVector(Vector2f v, float scale)
        {
            return new Vector2f(v.X*scale, v.Y*scale);
        }

        //set the length of a vector
        public static Vector2f MakeVectorLength(Vector2f vector, float length)
        {
            float vectorLength = GetVectorLength(vector);
            Vector2f unitVector = new Vector2f(vector.X / vectorLength, vector.Y / vectorLength);
            // A zero input vector yields NaN here too.
            unitVector *= length;
            return unitVector;
        }

        //set the maximum length of a vector
        public static Vector2f MaxVectorLength(Vector2f vector, float maxLength)
        {
            float vectorLength = GetVectorLength(vector);
            Vector2f unitVector = vector;
            // Vectors shorter than maxLength come back unchanged; longer ones are scaled, e.g.
            // (6,8) with max 5 gives (3,4).
            if (vectorLength >= maxLength)
            {
                unitVector = new Vector2f(vector.X / vectorLength, vector.Y / vectorLength);
                unitVector *= maxLength;
            }
            return unitVector;
        }

        //get the distance between two points
        public static float GetSeperationDistance(Vector2f p1, Vector2f p2)
        {
            float distance = (float)Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
            return distance;
        }

        //check if point is in a circle
        public static bool PointCircleCD(Vector2f p1, Vector2f center, float r)
        {
            // Points exactly r away count as outside.
            if (GetSeperationDistance(p1, center) < r)
                return true;
            return false;
        }

        //get depth of two intersecting rectangles
        public static Vector2f GetIntersectionDepth(FloatRect rectA, FloatRect rectB)
        {
            // Calculate half sizes.
            float halfWidthA = rectA.Width / 2.0f;
            float halfHeightA = rectA.Height / 2.0f;
            float halfWidthB = rectB.Width / 2.0f;
            float halfHeightB = rectB.Height / 2.0f;

            // Calculate centers.
            Vector2f centerA = new Vector2f(rectA.Left + halfWidthA, rectA.Top + halfHeightA);
            Vector2f centerB = new Vector2f(rectB.Left + halfWidthB, rectB.Top + halfHeightB); 

            // Calculate current and minimum-non-intersecting distances between centers.
            float distanceX = centerA.X - centerB.X;
            float distanceY = centerA.Y - centerB.Y;
            float minDistanceX = halfWidthA + halfWidthB;
            float minDistanceY = halfHeightA + halfHeightB;

            // Touching edges count as not intersecting.
            if (Math.Abs(distanceX) >= minDistanceX || Math.Abs(distanceY) >= minDistanceY)
                return new Vector2f(0.0f, 0.0f);

            // Calculate and return intersection depth.
            float depthX = distanceX > 0 ? minDistanceX - distanceX : -minDistanceX - distanceX;
            float depthY = distanceY > 0 ? minDistanceY - distanceY : -minDistanceY - distanceY;

            return new Vector2f(depthX, depthY);
        }

        /// <summary>
        /// Argument order is min, max, value, not the value first; if min exceeds max the result is
        /// max.
        /// </summary>
        public static int Clamp(int min, int max, int val)
        {
            if (val < min)
                val = min;
            if (val > max)
                val = max;
            return val;
        }

        public static float Clamp(float min, float max, float val)
        {
            if (val < min)
                val = min;
            if (val > max)
                val = max;
            return val;
        }
    }
}
