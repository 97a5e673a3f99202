// Stand-in for Unity's Random: a seedable static generator (InitState) backed by System.Random.
namespace UnityEngine
{
    public static partial class Random
    {
        const int ValueSteps = 1 << 24;

        static System.Random s_generator = new System.Random();

        public static void InitState(int seed)
        {
            // A seed gives other numbers here than in Unity, whose generator is not System.Random.
            s_generator = new System.Random(seed);
        }

        public static float value
        {
            get { return s_generator.Next(ValueSteps + 1) / (float)ValueSteps; }
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + (long)(s_generator.NextDouble() * ((long)maxExclusive - minInclusive)));
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - (long)(s_generator.NextDouble() * ((long)minInclusive - maxExclusive)));
            }
            return minInclusive;
        }
    }
}
