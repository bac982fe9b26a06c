/*
 * Event data naming the closed session by its Guid along with the reason text; the server uses the
 * id to find and drop that session.
 */
using System;

namespace Repository.WebSocketServer.EventArgs
{
    public class SessionClosedEventArgs : System.EventArgs
    {
        public Guid SessionId { get; private set; }
        public string Reason { get; private set; }

        public SessionClosedEventArgs(Guid sessionId, string reason)
        {
            SessionId = sessionId;
            Reason = reason;
        }
    }
}
