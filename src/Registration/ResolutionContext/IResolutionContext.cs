using Core.Container.Storage;

namespace Core.Container.Registration.ResolutionContext
{
    /// <summary>
    /// The scope a service is resolved in: its component context and its storage, and the root's
    /// for single instances.
    /// </summary>
    public interface IResolutionContext
    {
        IComponentContext DefaultComponentContext { get; }
        LifetimeScopedInstanceStorage InstanceStorage { get; }
        IResolutionContext RootResolutionContext { get; }
    }
}
