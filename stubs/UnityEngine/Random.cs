// Stand-in for Unity: Random, the engine's random numbers, drawn from one System.Random.
namespace UnityEngine
{
    public sealed class Random
    {
        private static readonly System.Random generator = new System.Random();

        private Random()
        {
        }

        /// <summary>A number from 0 to 1, both ends included.</summary>
        public static float value
        {
            get { return (float)(generator.Next(0, (1 << 24) + 1) / (double)(1 << 24)); }
        }

        /// <summary>A float from min to max, both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>An int from min up to, but not including, max (min itself when max is not above it).</summary>
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return generator.Next(min, max);
        }
    }
}
