/*
 * Container.Resolve with parameters builds one of these around itself and hands it to the service
 * source. Factories then see a component context that carries the parameters, while storage and
 * root are taken unchanged from the inner context.
 */
using Core.Container.Storage;

namespace Core.Container.Registration.ResolutionContext.Parameters
{
    /// <summary>
    /// The same scope, with the supplied parameters winning in the component context that creates
    /// the instance.
    /// </summary>
    public class ResolutionContextWithParameters : IResolutionContext
    {
        private readonly IResolutionContext _innerResolutionContext;

        public ResolutionContextWithParameters(IResolutionContext innerResolutionContext, IParametersProvider parametersProvider)
        {
            _innerResolutionContext = innerResolutionContext;
            // The wrapper is built once here, so every use of DefaultComponentContext through this
            // object sees the same parameters provider.
            DefaultComponentContext = new ComponentContextWithParameters(
                innerResolutionContext.DefaultComponentContext,
                parametersProvider);
        }

        public IComponentContext DefaultComponentContext { get; }
        /// <summary>
        /// Storage and root forward to the inner context, so a keyed instance is stored in the same
        /// place as it would be without parameters.
        /// </summary>
        public LifetimeScopedInstanceStorage InstanceStorage => _innerResolutionContext.InstanceStorage;
        public IResolutionContext RootResolutionContext => _innerResolutionContext.RootResolutionContext;
    }
}
