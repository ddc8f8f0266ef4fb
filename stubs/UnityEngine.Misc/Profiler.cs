// Stand-in for Unity's Profiler: sample markers with no profiler attached; unbalanced calls are reported.
namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        private static int _depth;

        public static void BeginSample(string name)
        {
            _depth++;
        }

        public static void EndSample()
        {
            if (_depth == 0)
            {
                Debug.LogError("Non matching Profiler.EndSample (BeginSample and EndSample count must match)");
                return;
            }
            _depth--;
        }
    }
}
