/*
 * Disposable MQ manager that enqueues messages and can be started and stopped.
 */
using System;

namespace Repository.Core.Database
{
    public interface IMqManager : IDisposable
    {
        void Enqueue(MqMessage message);
        void Start();
        void Stop();
    }
}
