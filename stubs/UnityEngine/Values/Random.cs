// Stand-in for the Unity engine's Random (no engine on this machine).
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();

        // min inclusive, max exclusive (min when the range is empty).
        public static int Range(int min, int max) { return max > min ? s_random.Next(min, max) : min; }
    }
}
