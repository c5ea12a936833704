// Stand-in for Prism's event aggregator (Prism.Events), written from this project's callers.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        T GetEvent<T>() where T : PubSubEvent, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, PubSubEvent> _events = new Dictionary<Type, PubSubEvent>();

        public T GetEvent<T>() where T : PubSubEvent, new()
        {
            if (!_events.TryGetValue(typeof(T), out var pubSubEvent))
                _events[typeof(T)] = pubSubEvent = new T();
            return (T)pubSubEvent;
        }
    }

    public class PubSubEvent
    {
        private readonly List<Action> _subscribers = new List<Action>();

        /// <summary>
        /// Holds the action by strong reference and returns nothing; Prism by default holds it
        /// weakly and returns a SubscriptionToken.
        /// </summary>
        public void Subscribe(Action action) => _subscribers.Add(action);

        public void Publish()
        {
            foreach (var subscriber in _subscribers.ToArray())
                subscriber();
        }
    }
}
