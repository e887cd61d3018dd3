// Stand-in for UnityEngine.Random (Unity 5): a pseudo-random source.
using System;

namespace UnityEngine
{
    public sealed class Random
    {
        static System.Random rng = new System.Random(Environment.TickCount);

        public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            if (max > min)
                return min + rng.Next(max - min);
            return max + 1 + rng.Next(min - max);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = (float)(rng.NextDouble() * 2.0 * Math.PI);
                float r = (float)Math.Sqrt(rng.NextDouble());
                return new Vector2(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle));
            }
        }
    }
}
