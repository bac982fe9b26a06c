using System;

namespace Garvovex.Installer.Utility
{
    public static class EventHandlerExtensions
    {
        /// <summary>
        /// Raises the event only when it has subscribers.
        /// </summary>
        public static void SafeRaise<T>(this EventHandler<T> handler, object sender, T e) where T : EventArgs
        {
            handler?.Invoke(sender, e);
        }

        public static void SafeRaise(this EventHandler<EventArgs> handler, object sender)
        {
            handler.SafeRaise(sender, EventArgs.Empty);
        }
    }
}
