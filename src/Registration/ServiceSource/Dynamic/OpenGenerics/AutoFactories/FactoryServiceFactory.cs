/*
 * Implements the IFactory interfaces for zero to three arguments, and each class plays two roles.
 * An instance made with the public constructor acts as an IDependencyFactory, and asked to create
 * it returns a new instance of its own type bound to the resolving component context. That bound
 * instance is the IFactory. Each Create call resolves TService from the stored context, and the
 * arities with arguments pass them through ParametersProviderFactory.Create as a parameters
 * provider.
 */
namespace Core.Container.Registration.ServiceSource.Dynamic.OpenGenerics.AutoFactories
{
    /// <summary>
    /// Backs IFactory&lt;TService&gt; to IFactory&lt;T1, T2, T3, TService&gt;: the factory made
    /// for the resolving context resolves TService at each Create, its arguments supplied as
    /// parameters.
    /// </summary>
    public class FactoryServiceFactory<TService> :
        Creation.IDependencyFactory, IFactory<TService>
    {
        /// <summary>
        /// Null on an instance made with the public constructor, and set only on the bound
        /// instances that Create returns.
        /// </summary>
        private readonly IComponentContext _componentContext;

        /// <summary>
        /// A public parameterless constructor lets the type be created by reflection, for example
        /// through Activator.CreateInstance.
        /// </summary>
        public FactoryServiceFactory()
        {
        }

        private FactoryServiceFactory(IComponentContext componentContext)
        {
            _componentContext = componentContext;
        }

        /// <summary>
        /// Each call returns a new factory bound to the context given. Two resolutions therefore
        /// give two factories, even from the same context.
        /// </summary>
        public object Create(IComponentContext resolutionContext) =>
            new FactoryServiceFactory<TService>(resolutionContext);

        /// <summary>
        /// TService is resolved on every call, not once, so a per-dependency TService yields a new
        /// instance on each Create.
        /// </summary>
        TService IFactory<TService>.Create() =>
            _componentContext.Resolve<TService>();
    }

    public class FactoryServiceFactory<TParameter1, TService> :
        Creation.IDependencyFactory, IFactory<TParameter1, TService>
    {
        private readonly IComponentContext _componentContext;

        public FactoryServiceFactory()
        {
        }

        private FactoryServiceFactory(IComponentContext componentContext)
        {
            _componentContext = componentContext;
        }

        public object Create(IComponentContext resolutionContext) =>
            new FactoryServiceFactory<TParameter1, TService>(resolutionContext);

        /// <summary>
        /// The single argument becomes a parameters provider, and the parameters form of Resolve is
        /// used instead of the plain one.
        /// </summary>
        TService IFactory<TParameter1, TService>.Create(TParameter1 parameter1) =>
            _componentContext.Resolve<TService>(
                ResolutionContext.Parameters.ParametersProviderFactory.Create(parameter1));
    }

    public class FactoryServiceFactory<TParameter1, TParameter2, TService> :
        Creation.IDependencyFactory, IFactory<TParameter1, TParameter2, TService>
    {
        private readonly IComponentContext _componentContext;

        public FactoryServiceFactory()
        {
        }

        private FactoryServiceFactory(IComponentContext componentContext)
        {
            _componentContext = componentContext;
        }

        public object Create(IComponentContext resolutionContext) =>
            new FactoryServiceFactory<TParameter1, TParameter2, TService>(resolutionContext);

        /// <summary>
        /// Both arguments are passed in order to one provider.
        /// </summary>
        TService IFactory<TParameter1, TParameter2, TService>.Create(TParameter1 parameter1, TParameter2 parameter2) =>
            _componentContext.Resolve<TService>(
                ResolutionContext.Parameters.ParametersProviderFactory.Create(parameter1, parameter2));
    }

    public class FactoryServiceFactory<TParameter1, TParameter2, TParameter3, TService> :
        Creation.IDependencyFactory, IFactory<TParameter1, TParameter2, TParameter3, TService>
    {
        private readonly IComponentContext _componentContext;

        public FactoryServiceFactory()
        {
        }

        private FactoryServiceFactory(IComponentContext componentContext)
        {
            _componentContext = componentContext;
        }

        public object Create(IComponentContext resolutionContext) =>
            new FactoryServiceFactory<TParameter1, TParameter2, TParameter3, TService>(resolutionContext);

        /// <summary>
        /// All three arguments are passed in order to one provider for one resolution.
        /// </summary>
        TService IFactory<TParameter1, TParameter2, TParameter3, TService>.Create(
            TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3) =>
            _componentContext.Resolve<TService>(
                ResolutionContext.Parameters.ParametersProviderFactory.Create(parameter1, parameter2, parameter3));
    }
}
