/*
 * Holds the two instance-creation events and raises them on request; raising with no subscribers
 * does nothing because Raise skips a null handler.
 */
using System;
using Core.Container.Extensions;

namespace Core.Container.Events
{
    public class InstanceEventsMediator : IInstanceEventsMediator
    {
        public event Action<EventArgs.WillCreateInstanceEventArgs> WillCreateInstance;
        public event Action<Type> DidCreateInstance;

        public void RaiseWillCreateInstance(EventArgs.WillCreateInstanceEventArgs args)
        {
            WillCreateInstance.Raise(args);
        }

        public void RaiseDidCreateInstance(Type type)
        {
            DidCreateInstance.Raise(type);
        }
    }
}
