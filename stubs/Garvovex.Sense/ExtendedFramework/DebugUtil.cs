// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.DebugUtil: debug-build assertions.
using System.Diagnostics;

namespace Garvovex.Sense.ExtendedFramework
{
    public static class DebugUtil
    {
        [Conditional("DEBUG")]
        public static void Assert(bool condition, string message)
        {
            Debug.Assert(condition, message);
        }

        [Conditional("DEBUG")]
        public static void Fail(string message)
        {
            Debug.Fail(message);
        }
    }
}
