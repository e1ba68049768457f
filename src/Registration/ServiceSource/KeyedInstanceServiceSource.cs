using Core.Container.Attributes;
using Core.Container.Build;
using Core.Container.Creation;

namespace Core.Container.Registration.ServiceSource
{
    /// <summary>
    /// Single instances are kept and created in the root scope, so their dependencies come from the
    /// root; the others in the scope that resolves them.
    /// </summary>
    public class KeyedInstanceServiceSource : IServiceSource, IBuildable
    {
        private readonly InstanceKey _instanceKey;
        private readonly IDependencyFactory _dependencyFactory;

        public KeyedInstanceServiceSource(InstanceKey instanceKey, IDependencyFactory dependencyFactory)
        {
            _instanceKey = instanceKey;
            _dependencyFactory = dependencyFactory;
        }

        public void Build() => (_dependencyFactory as IBuildable)?.Build();

        public object Resolve(ResolutionContext.IResolutionContext resolutionContext)
        {
            if (_instanceKey.InstanceKind == InstanceKind.Single)
            {
                resolutionContext = resolutionContext.RootResolutionContext;
            }

            return resolutionContext.InstanceStorage.GetOrCreateInstance(
                _instanceKey,
                _dependencyFactory,
                resolutionContext.DefaultComponentContext);
        }
    }
}
