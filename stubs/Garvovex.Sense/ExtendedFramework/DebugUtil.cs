// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.DebugUtil: debug-build assertions.
using System.Diagnostics;

namespace Garvovex.Sense.ExtendedFramework
{
    public static class DebugUtil
    {
        [Conditional("DEBUG")]
        public static void Assert(bool assertion, string message = null)
        {
            Debug.Assert(assertion, message ?? string.Empty);
        }

        [Conditional("DEBUG")]
        public static void Fail(string message)
        {
            Debug.Fail(message);
        }

        [Conditional("DEBUG")]
        public static void Fail(string message, string detailMessage)
        {
            Debug.Fail(message, detailMessage);
        }
    }
}
