/*
 * Carries instance creation events. One is raised before creation and carries arguments, and the
 * other is raised after creation and carries the created type.
 */
using System;

namespace Core.Container.Events
{
    public interface IInstanceEventsMediator
    {
        event Action<EventArgs.WillCreateInstanceEventArgs> WillCreateInstance;
        event Action<Type> DidCreateInstance;

        void RaiseWillCreateInstance(EventArgs.WillCreateInstanceEventArgs args);
        void RaiseDidCreateInstance(Type type);
    }
}
