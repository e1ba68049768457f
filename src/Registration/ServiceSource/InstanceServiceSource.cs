namespace Core.Container.Registration.ServiceSource
{
    /// <summary>
    /// Gives the one instance it was registered with; the container never disposes it.
    /// </summary>
    public class InstanceServiceSource : IServiceSource
    {
        private readonly object _instance;

        public InstanceServiceSource(object instance)
        {
            _instance = instance;
        }

        public object Resolve(ResolutionContext.IResolutionContext resolutionContext) => _instance;
    }
}
