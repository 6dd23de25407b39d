// Stand-in for the Unity engine's Random (no engine on this machine).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_random = new System.Random();

        public static void InitState(int seed) { s_random = new System.Random(seed); }

        // Integers: min inclusive, max exclusive (min when the range is empty).
        public static int Range(int min, int max) { return max > min ? s_random.Next(min, max) : min; }

        // Floats: both ends inclusive.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static float value { get { return s_random.Next(0x1000001) / (float)0x1000000; } }
    }
}
