/*
 * Thread-safe registry that maps a message target and topic to the event handlers registered for
 * them. One dictionary indexes each target to its topics and each topic to its handler list, for
 * lookups. A second remembers the parameters each handler registered with, so UnRegister can undo
 * exactly those entries. Lookups share read access under a reader/writer lock, while Register and
 * UnRegister take write access. Empty topic entries and targets are pruned on unregister, and
 * Dispose releases the lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Repository.Notification
{
    public sealed class MqMessageMonitorListenerRegister : IMqMessageMonitorListenerRegister, IDisposable
    {
        private readonly Dictionary<string, TargetData> _targetsAndTopicsRegister = new Dictionary<string, TargetData>();
        /// <summary>
        /// Handler to its registration parameters. Delegate keys compare by target object and
        /// method, so a new delegate for the same method on the same object counts as the same
        /// handler.
        /// </summary>
        private readonly Dictionary<EventHandler<MqMessageAddedEventArgs>, MqMessageMonitor.Parameters[]> _eventHandlerRegister = new Dictionary<EventHandler<MqMessageAddedEventArgs>, MqMessageMonitor.Parameters[]>();
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();


        public List<EventHandler<MqMessageAddedEventArgs>> GetEventHandlers(string target, string topic)
        {
            // Builds a new list, so callers can iterate it after the read lock is released.
            return _lock.Read(() =>
            {
                // An unknown target yields an empty list rather than null. A null target makes
                // TryGetValue throw.
                if(!_targetsAndTopicsRegister.TryGetValue(target, out var par))
                {
                    return new List<EventHandler<MqMessageAddedEventArgs>>();
                }

                // Topics match by ordinal string equality, and handlers from every matching topic
                // entry are flattened into one list.
                return par.Topics.Where(topicContainer => topicContainer.Topic == topic).SelectMany(topicContainer => topicContainer.EventHandlers).ToList();
            });
        }

        public void Register(EventHandler<MqMessageAddedEventArgs> eventHandler, params MqMessageMonitor.Parameters[] parameters)
        {
            _lock.Write(() =>
            {
                // Checked before any change, so a rejected duplicate leaves both dictionaries
                // untouched.
                if(_eventHandlerRegister.ContainsKey(eventHandler))
                {
                    throw new InvalidOperationException("It is not possible to register the same event handler more than once");
                }

                _eventHandlerRegister.Add(eventHandler, parameters);

                foreach(var par in parameters)
                {
                    // A known target has its topics merged in, while a new target gets one topic
                    // entry per listed topic, each starting with this handler. Example:
                    // registering A for target t with topics x and y, then B for t with topic x,
                    // gives x: [A, B] and y: [A].
                    if(_targetsAndTopicsRegister.ContainsKey(par.Target))
                    {
                        RegisterTopics(par.Topics, par.Target, eventHandler);
                    }
                    else
                    {
                        _targetsAndTopicsRegister[par.Target] = new TargetData(par.Topics.Select(topic => new TopicData(topic, eventHandler)).ToList());
                    }
                }
            });
        }

        public void UnRegister(EventHandler<MqMessageAddedEventArgs> eventHandler)
        {
            _lock.Write(() =>
            {
                // An unknown handler is ignored without error.
                if(_eventHandlerRegister.TryGetValue(eventHandler, out var pars))
                {
                    foreach(var par in pars)
                    {
                        if(_targetsAndTopicsRegister.ContainsKey(par.Target))
                        {
                            UnRegisterTopics(par.Topics, par.Target, eventHandler);

                            // A target left with no topics is removed, so lookups for it fall back
                            // to the empty list.
                            if(!_targetsAndTopicsRegister[par.Target].Topics.Any())
                            {
                                _targetsAndTopicsRegister.Remove(par.Target);
                            }
                        }
                    }

                    // Removed last, which lets the same handler be registered again afterwards.
                    _eventHandlerRegister.Remove(eventHandler);
                }
            });            
        }

        public void Dispose()
        {
            _lock.Dispose();
        }

        private void RegisterTopics(IEnumerable<string> topics, string target, EventHandler<MqMessageAddedEventArgs> eventHandler)
        {
            foreach(var topic in topics)
            {
                // Looks for an existing entry for the topic, so the handler is appended to it
                // rather than creating a second entry.
                var current = _targetsAndTopicsRegister[target].Topics.FirstOrDefault(registeredTopic => registeredTopic.Topic == topic);

                if(current != null)
                {
                    current.EventHandlers.Add(eventHandler);
                }
                else
                {
                    _targetsAndTopicsRegister[target].Topics.Add(new TopicData(topic, eventHandler));
                }
            }
        }

        private void UnRegisterTopics(IEnumerable<string> topics, string target, EventHandler<MqMessageAddedEventArgs> eventHandler)
        {
            foreach(var topic in topics)
            {
                var current = _targetsAndTopicsRegister[target].Topics.FirstOrDefault(registeredTopic => registeredTopic.Topic == topic);

                if(current != null)
                {
                    // List.Remove takes out the first equal delegate, and an emptied topic entry
                    // is dropped. Continuing the example, unregistering A leaves x: [B], drops y
                    // and keeps target t.
                    current.EventHandlers.Remove(eventHandler);

                    if (!current.EventHandlers.Any())
                    {
                        _targetsAndTopicsRegister[target].Topics.Remove(current);
                    }
                }
            }
        }

        private class TopicData
        {
            public TopicData(string topic, EventHandler<MqMessageAddedEventArgs> eventHandler)
            {
                Topic = topic;
                EventHandlers = new List<EventHandler<MqMessageAddedEventArgs>> {eventHandler};
            }

            public List<EventHandler<MqMessageAddedEventArgs>> EventHandlers { get; }

            public string Topic { get; }
        }

        private class TargetData
        {
            public TargetData(List<TopicData> topics)
            {
                // Copies the given topics into a new list owned by this entry.
                Topics = new List<TopicData>();
                Topics.AddRange(topics);
            }

            public List<TopicData> Topics { get; }
        }
    }
}
