using System;
using Core.Container.Events;

namespace Core.Container
{
    public interface IContainer : IComponentContext, IDisposable
    {
        /// <summary>
        /// Raises the creation events of this container and of every scope begun from it.
        /// </summary>
        IInstanceEventsMediator InstanceEventsMediator { get; }

        /// <summary>
        /// A child scope: it keeps its own per-lifetime-scope instances and shares the single ones.
        /// </summary>
        IContainer BeginLifetimeScope();
    }
}
