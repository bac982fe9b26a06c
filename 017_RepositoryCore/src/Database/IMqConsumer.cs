/*
 * Enumerable, disposable batch of MQ messages with a Complete call.
 */
using System.Collections.Generic;

namespace Repository.Core.Database
{
    interface IMqConsumer : IEnumerable<MqMessage>, System.IDisposable
    {
        void Complete();
    }
}
