/*
 * Carries the target and topic of a message-added notification to handlers; only this assembly can
 * construct it.
 */
using System;

namespace Repository.Core.Repository.Notification
{
    public class MqMessageAddedEventArgs : EventArgs
    {
        internal MqMessageAddedEventArgs(string target, string topic)
        {
            Target = target;
            Topic = topic;
        }

        public string Target { get; }

        public string Topic { get; }
    }
}
