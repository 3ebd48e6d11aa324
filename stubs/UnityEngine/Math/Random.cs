// Stand-in for UnityEngine.Random (Unity engine): random numbers from one shared generator;
// InitState(seed) makes the sequence repeatable (tests seed it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // A number in [min, max): max is never returned unless it equals min. Swapped bounds are
        // taken the other way round.
        public static int Range(int minInclusive, int maxExclusive)
        {
            long lo = Math.Min(minInclusive, maxExclusive);
            long hi = Math.Max(minInclusive, maxExclusive);
            if (lo == hi)
            {
                return (int)lo;
            }
            return (int)(lo + generator.NextInt64(hi - lo));
        }

        // A number in [min, max], both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            const long steps = 1 << 24;
            float t = generator.NextInt64(steps + 1) / (float)steps;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }
    }
}
