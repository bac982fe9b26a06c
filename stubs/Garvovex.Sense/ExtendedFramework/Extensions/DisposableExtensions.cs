// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Extensions.DisposableExtensions: dispose that
// accepts null and lets no exception out.
using System;

namespace Garvovex.Sense.ExtendedFramework.Extensions
{
    public static class DisposableExtensions
    {
        public static void SafeDispose(this IDisposable disposable)
        {
            try
            {
                disposable?.Dispose();
            }
            catch (Exception)
            {
                // Disposal is best effort: a failing Dispose must not stop the caller's cleanup.
            }
        }
    }
}
