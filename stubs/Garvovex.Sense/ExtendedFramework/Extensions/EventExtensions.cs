// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Extensions.EventExtensions: raising an event that may
// have no subscribers.
using System;

namespace Garvovex.Sense.ExtendedFramework.Extensions
{
    public static class EventExtensions
    {
        public static void SafeInvoke<TEventArgs>(this EventHandler<TEventArgs> handler, object sender, TEventArgs e)
        {
            handler?.Invoke(sender, e);
        }
    }
}
