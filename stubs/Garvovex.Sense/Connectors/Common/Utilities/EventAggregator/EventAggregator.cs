// Stand-in for the maker's connector SDK event aggregator (Garvovex.Connectors.Common.Utilities.EventAggregator).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvovex.Connectors.Common.Utilities.EventAggregator
{
    public interface IEventAggregator
    {
        void Subscribe<TEvent>(Action<TEvent> handler);

        void Publish<TEvent>(TEvent message);
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly List<Delegate> handlers = new List<Delegate>();

        public void Subscribe<TEvent>(Action<TEvent> handler)
        {
            lock (handlers)
            {
                handlers.Add(handler);
            }
        }

        public void Publish<TEvent>(TEvent message)
        {
            Action<TEvent>[] current;
            lock (handlers)
            {
                current = handlers.OfType<Action<TEvent>>().ToArray();
            }

            foreach (var handler in current)
            {
                handler(message);
            }
        }
    }
}
