// Engine stand-in (UnityEngine): Random with the engine's ranges (int max exclusive, float max inclusive).
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static float value { get { return (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)); } }
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }
        /// <summary>max 不包含; max 不大于 min 时返回 min.</summary>
        public static int Range(int minInclusive, int maxExclusive) { return maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive); }
    }
}
