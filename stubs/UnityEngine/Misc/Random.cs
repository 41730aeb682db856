// Stand-in for the Unity engine (UnityEngine.Random): one shared System.Random.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// No seed can be set in this stub, unlike Unity's Random.InitState.
        /// </summary>
        private static readonly System.Random generator = new System.Random();

        public static float value => (float)generator.NextDouble();

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
    }
}
