/*
 * Starts receiving on a database channel, optionally with a reconnect action.
 */
using System;

namespace Repository.Core.Database
{
    public interface IDatabaseChannelReceiver
    {
        void Start(Action reconnectAction);
        void Start();
    }
}
