// Stand-in for UnityEngine's Random (Unity engine, not available here): one shared generator (System.Random),
// int Range excludes max, float Range includes both ends.
namespace UnityEngine
{
    public static class Random
    {
        static readonly object gate = new object();
        static int currentSeed = System.Environment.TickCount;
        static System.Random rng = new System.Random(currentSeed);

        public static int seed {
            get { return currentSeed; }
            set { InitState(value); }
        }

        public static void InitState(int newSeed)
        {
            lock (gate) {
                currentSeed = newSeed;
                rng = new System.Random(newSeed);
            }
        }

        // 0..1, both ends possible.
        public static float value {
            get {
                lock (gate) return (float)(rng.Next(0, 16777217) / 16777216.0);
            }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min inclusive, max exclusive; min when they are equal; with max < min, in (max, min].
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            lock (gate) {
                if (min < max) return (int)(min + (long)(rng.NextDouble() * ((long)max - min)));
                return (int)(min - (long)(rng.NextDouble() * ((long)min - max)));
            }
        }
    }
}
