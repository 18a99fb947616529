// Stand-in for Unity's Random (no real engine here): a seeded generator so a run repeats.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random FRandom = new System.Random(0);

        public static int seed { set { FRandom = new System.Random(value); } }

        /// The maximum is excluded; reversed bounds give (pMax, pMin].
        public static int Range(int pMin, int pMax) { return pMax == pMin ? pMin : pMax > pMin ? FRandom.Next(pMin, pMax) : FRandom.Next(pMax + 1, pMin + 1); }
        /// The maximum is included.
        public static float Range(float pMin, float pMax) { return pMin + (float)(FRandom.Next() / (double)(int.MaxValue - 1)) * (pMax - pMin); }
    }
}
