/*
 * A Prism event with no payload, published and subscribed through the event aggregator.
 */
using Prism.Events;

namespace Shared.Models.Events
{
    public class SignedInEvent : PubSubEvent
    {
    }
}
