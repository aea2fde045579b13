// Stand-in for Unity's engine: UnityEngine.Random, on a generator seeded with 0 (reseeded by Host.Reset).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);

        internal static void Reseed() => rng = new System.Random(0);

        // In [0, 1], both ends included, as Unity.
        public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));

        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
