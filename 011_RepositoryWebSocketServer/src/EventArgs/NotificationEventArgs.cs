/*
 * Carries a single notification string as event data for handlers that receive notifications.
 */
using System;

namespace Repository.WebSocketServer.EventArgs
{
    public class NotificationEventArgs : System.EventArgs
    {
        public string Notification { get; private set; }

        public NotificationEventArgs(string notification)
        {
            Notification = notification;
        }
    }
}
