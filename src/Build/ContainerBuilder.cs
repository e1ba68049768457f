/*
 * Collects registrations into one ContainerPrototype and turns it into a root container. The
 * public Register methods wrap an instance, a factory or an open generic type definition into a
 * service source and hand it to a registration builder or straight to the prototype. Modules call
 * back into this builder, while dynamic sources and fallback contexts are gathered in lists. Build
 * checks buildable sources, then adds the built-in Lazy, Func, IEnumerable and optional IFactory
 * open generics. It then appends the dynamic sources followed by the array source and wires the
 * root registry, root storage and event mediator into a Registration.Container. Build reads the
 * prototype's registrations, counters and lists as they stand when it runs.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Container.Attributes;
using Core.Container.Build.Generic;
using Core.Container.Creation;
using Core.Container.Events;
using Core.Container.Modules;
using Core.Container.Registration;
using Core.Container.Registration.ServiceSource;
using Core.Container.Registration.ServiceSource.Delegation;
using Core.Container.Registration.ServiceSource.Dynamic;
using Core.Container.Registration.ServiceSource.Dynamic.Array;
using Core.Container.Registration.ServiceSource.Dynamic.OpenGenerics;
using Core.Container.Registry;
using Core.Container.Storage;
using AutoFactories = Core.Container.Registration.ServiceSource.Dynamic.OpenGenerics.AutoFactories;
using Lazy = Core.Container.Registration.ServiceSource.Dynamic.OpenGenerics.Lazy;
using Enumerable = Core.Container.Registration.ServiceSource.Dynamic.OpenGenerics.Enumerable;

namespace Core.Container.Build
{
    public class ContainerBuilder : IContainerBuilder
    {
        /// <summary>
        /// Initial registry capacity passed to the prototype when the constructor is called without
        /// one.
        /// </summary>
        public const int DefaultRegistryCapacity = 100;

        /// <summary>
        /// Read when Build runs; when false, the four IFactory open generic sources are skipped
        /// while Lazy, Func and IEnumerable are still added.
        /// </summary>
        public bool RegisterIFactorySources { get; set; } = true;

        /// <summary>
        /// Shared by both registration builders and by Build, so every registration ends up in this
        /// one prototype.
        /// </summary>
        private readonly ContainerPrototype _containerPrototype;
        private readonly GenericRegistrationBuilder _genericRegistrationBuilder;
        private readonly RegistrationBuilder _registrationBuilder;
        /// <summary>
        /// Kept apart from the prototype until Build, which appends them after the built-in
        /// generics are registered and before the array source, in the order RegisterSource
        /// received them.
        /// </summary>
        private readonly List<IDynamicRegistrationSource> _dynamicRegistrationSources =
            new List<IDynamicRegistrationSource>();
        /// <summary>
        /// Runtime types of modules already registered, used by RegisterModule to reject a second
        /// module of the same type.
        /// </summary>
        private readonly IList<System.Type> _registeredModules = new List<System.Type>();

        /// <summary>
        /// Handed to the root component registry at Build; the default holds no registrations.
        /// </summary>
        public ICompileTimeRegistrations CompileTimeRegistrations { get; set; } = new EmptyCompileTimeRegistrations();

        /// <summary>
        /// Both builders receive the same prototype, so a registration made through either is
        /// visible to Build.
        /// </summary>
        public ContainerBuilder(int initialRegistryCapacity = DefaultRegistryCapacity)
        {
            _containerPrototype = new ContainerPrototype(initialRegistryCapacity);
            _genericRegistrationBuilder = new GenericRegistrationBuilder(_containerPrototype);
            _registrationBuilder = new RegistrationBuilder(_containerPrototype);
        }

        /// <summary>
        /// Registers under the static type T, not the instance's runtime type:
        /// RegisterInstance&lt;IFoo&gt;(foo) registers foo for IFoo only. A null instance throws
        /// InvalidOperationException naming T.
        /// </summary>
        public IRegistrationBuilder RegisterInstance<T>(T instance) where T: class
        {
            var type = typeof(T);
            if (instance == null)
            {
                throw new System.InvalidOperationException("Can not register null for: " + type.Name);
            }

            return _registrationBuilder.With(type, new InstanceServiceSource(instance));
        }

        /// <summary>
        /// The instance key combines the type, InstanceKind.Single, the owner and the optional
        /// feature key; the caller supplies the factory that creates the instance.
        /// </summary>
        public IRegistrationBuilder RegisterSingleInstance(
            System.Type implementorType,
            IDependencyFactory instanceFactory,
            Owned owned = Owned.ByLifetimeScope,
            string featureKey = null) =>
            RegisterKeyedInstance(
                implementorType,
                _containerPrototype.GetInstanceKey(implementorType, InstanceKind.Single, owned, featureKey),
                instanceFactory);

        /// <summary>
        /// Ownership is fixed to Owned.Externally for per-dependency instances; unlike the single
        /// and per-scope variants, the caller cannot choose it.
        /// </summary>
        public IRegistrationBuilder RegisterInstancePerDependency(
            System.Type implementorType,
            IDependencyFactory instanceFactory,
            string featureKey = null)
        {
            var instanceKey = _containerPrototype.GetInstanceKey(
                implementorType,
                InstanceKind.PerDependency,
                Owned.Externally,
                featureKey);

            return RegisterKeyedInstance(implementorType, instanceKey, instanceFactory);
        }

        /// <summary>
        /// The caller gives no factory; instances are made by a ReflectionDependencyFactory, so the
        /// type must have exactly one public constructor whose parameter types can be resolved.
        /// </summary>
        public IRegistrationBuilder RegisterInstancePerLifetimeScope(
            System.Type instanceType,
            Owned owned = Owned.ByLifetimeScope,
            string featureKey = null)
        {
            var instanceKey = _containerPrototype.GetInstanceKey(
                instanceType,
                InstanceKind.PerLifetimeScope,
                owned,
                featureKey);

            return RegisterKeyedInstance(instanceType, instanceKey, new ReflectionDependencyFactory(instanceType));
        }

        /// <summary>
        /// Each generic variant registers an open generic type definition with its instance kind;
        /// closing it over concrete type arguments is left to OpenGenericRegistrationSource.
        /// </summary>
        public IGenericRegistrationBuilder RegisterSingleInstanceGeneric(
            System.Type openGenericType,
            Owned owned = Owned.ByLifetimeScope) =>
            _genericRegistrationBuilder.With(
                openGenericType,
                new OpenGenericRegistrationSource(openGenericType, InstanceKind.Single, owned));

        /// <summary>
        /// Per-dependency generics are always externally owned, as with
        /// RegisterInstancePerDependency.
        /// </summary>
        public IGenericRegistrationBuilder RegisterInstancePerDependencyGeneric(System.Type openGenericType) =>
            _genericRegistrationBuilder.With(
                openGenericType,
                new OpenGenericRegistrationSource(openGenericType, InstanceKind.PerDependency, Owned.Externally));

        public IGenericRegistrationBuilder RegisterInstancePerLifetimeScopeGeneric(
            System.Type openGenericType,
            Owned owned = Owned.ByLifetimeScope) =>
            _genericRegistrationBuilder.With(
                openGenericType,
                new OpenGenericRegistrationSource(openGenericType, InstanceKind.PerLifetimeScope, owned));

        /// <summary>
        /// Resolution of T is forwarded to another component context; the source goes straight into
        /// the prototype instead of through a registration builder, so nothing is returned for
        /// further configuration.
        /// </summary>
        public void Delegate<T>(IComponentContext toComponentContext) where T : class
        {
            _containerPrototype.AddServiceSource(
                typeof(T),
                new ComponentContextDelegatingServiceSource(toComponentContext, typeof(T)));
        }

        /// <summary>
        /// Runs the callback at once against this same builder, so whatever it registers lands in
        /// this builder's prototype.
        /// </summary>
        public void ForOwnContainerOnly(System.Action<IContainerBuilder> registrations)
        {
            registrations(this);
        }

        /// <summary>
        /// Duplicates are detected by the module's runtime type, so two instances of one module
        /// class count as the same module.
        /// </summary>
        public void RegisterModule(IAssemblyModule assemblyModule)
        {
            var moduleType = assemblyModule.GetType();

            if (_registeredModules.Contains(moduleType))
            {
                throw new InvalidRegistrationException($"{moduleType.FullName} module already registered");
            }

            // The type is recorded only after RegisterServices returns, so a module whose
            // registration throws is not marked as registered.
            assemblyModule.RegisterServices(this);
            _registeredModules.Add(moduleType);
        }

        /// <summary>
        /// No duplicate check; a source added twice appears twice in the list.
        /// </summary>
        public void RegisterSource(IDynamicRegistrationSource dynamicRegistrationSource)
        {
            _dynamicRegistrationSources.Add(dynamicRegistrationSource);
        }

        /// <summary>
        /// Added directly to the prototype's list, which Build passes to the container.
        /// </summary>
        public void RegisterFallbackContext(IComponentContext componentContext)
        {
            _containerPrototype.FallbackContexts.Add(componentContext);
        }

        /// <summary>
        /// Assembles the container from the prototype; the order of the steps below fixes where
        /// built-in and dynamic sources sit in their lists.
        /// </summary>
        public IContainer Build()
        {
            // Factories check what they create here, so a bad registration fails at Build.
            var buildables = _containerPrototype.Registrations.Values.SelectMany(sources => sources).OfType<IBuildable>();
            foreach (var buildable in buildables)
            {
                buildable.Build();
            }

            // Runs after the buildable loop has finished, so the built-in open generic sources are
            // not among the sources checked above.
            RegisterBuiltInGenerics(_containerPrototype);

            // User sources come first and the array source last, so the aggregated source receives
            // them in that order.
            _containerPrototype.DynamicRegistrationSources.AddRange(_dynamicRegistrationSources);
            _containerPrototype.DynamicRegistrationSources.Add(new ArrayDynamicRegistrationSource());
            // One mediator is given to both the root storage and the container.
            var instanceEventMediator = new InstanceEventsMediator();

            var rootComponentRegistry = new RootComponentRegistry(_containerPrototype.Registrations, CompileTimeRegistrations);
            // Root storage is sized from the prototype's four counters of owned and not-owned
            // single and lifetime-scope instances, as tallied at this point.
            var storage = new LifetimeScopedInstanceStorage(
                LifetimeScopeKind.Root,
                _containerPrototype.OwnedSingleInstanceCount,
                _containerPrototype.NotOwnedSingleInstanceCount,
                _containerPrototype.OwnedLifetimeScopeInstanceCount,
                _containerPrototype.NotOwnedLifetimeScopeInstanceCount,
                instanceEventMediator);

            var dynamicRegistrationSource = new AggregatedDynamicRegistrationSource(
                _containerPrototype.DynamicRegistrationSources);

            return new Registration.Container(
                rootComponentRegistry,
                storage,
                dynamicRegistrationSource,
                instanceEventMediator,
                _containerPrototype.FallbackContexts);
        }

        /// <summary>
        /// Shared by the three keyed Register methods: wraps the key and factory in a
        /// KeyedInstanceServiceSource registered for the implementor type.
        /// </summary>
        private IRegistrationBuilder RegisterKeyedInstance(System.Type typeOfImplementor, InstanceKey instanceKey, IDependencyFactory dependencyFactory) =>
            _registrationBuilder.With(typeOfImplementor, new KeyedInstanceServiceSource(instanceKey, dependencyFactory));

        /// <summary>
        /// Adds each built-in source under its own ServiceType; the IFactory sources follow the ten
        /// built-ins only when RegisterIFactorySources is true.
        /// </summary>
        private void RegisterBuiltInGenerics(IContainerPrototype containerPrototype)
        {
            foreach (var dynamicSource in _builtInDynamicSources)
            {
                containerPrototype.AddOpenGenericRegistrationSource(dynamicSource.ServiceType, dynamicSource);
            }

            if (RegisterIFactorySources)
            {
                foreach (var dynamicSource in _factoriesDynamicSources)
                {
                    containerPrototype.AddOpenGenericRegistrationSource(dynamicSource.ServiceType, dynamicSource);
                }
            }
        }

        /// <summary>
        /// Ten static sources shared by every builder: Lazy&lt;&gt;, Func with zero to seven
        /// parameters (Func&lt;&gt; through Func&lt;,,,,,,,&gt;, eight entries) and
        /// IEnumerable&lt;&gt;, each per-dependency and externally owned. A Func with more than
        /// seven parameters has no source here.
        /// </summary>
        private static readonly BuiltInOpenGenericRegistrationSource[] _builtInDynamicSources =
        {
            new BuiltInOpenGenericRegistrationSource(
                typeof(System.Lazy<>),
                typeof(Lazy.LazyServiceFactory<>),
                InstanceKind.PerDependency,
                Owned.Externally),
            new BuiltInOpenGenericRegistrationSource(
                typeof(System.Func<>),
                typeof(AutoFactories.FuncServiceFactory<>),
                InstanceKind.PerDependency,
                Owned.Externally),
            new BuiltInOpenGenericRegistrationSource(
                typeof(System.Func<,>),
                typeof(AutoFactories.FuncServiceFactory<,>),
                InstanceKind.PerDependency,
                Owned.Externally),
            new BuiltInOpenGenericRegistrationSource(
                typeof(System.Func<,,>),
                typeof(AutoFactories.FuncServiceFactory<,,>),
                InstanceKind.PerDependency,
                Owned.Externally),
            new BuiltInOpenGenericRegistrationSource(
                typeof(System.Func<,,,>),
                typeof(AutoFactories.FuncServiceFactory<,,,>),
                InstanceKind.PerDependency,
                Owned.Externally),
            new BuiltInOpenGenericRegistrationSource(
                typeof(System.Func<,,,,>),
                typeof(AutoFactories.FuncServiceFactory<,,,,>),
                InstanceKind.PerDependency,
                Owned.Externally),
            new BuiltInOpenGenericRegistrationSource(
                typeof(System.Func<,,,,,>),
                typeof(AutoFactories.FuncServiceFactory<,,,,,>),
                InstanceKind.PerDependency,
                Owned.Externally),
            new BuiltInOpenGenericRegistrationSource(
                typeof(System.Func<,,,,,,>),
                typeof(AutoFactories.FuncServiceFactory<,,,,,,>),
                InstanceKind.PerDependency,
                Owned.Externally),
            new BuiltInOpenGenericRegistrationSource(
                typeof(System.Func<,,,,,,,>),
                typeof(AutoFactories.FuncServiceFactory<,,,,,,,>),
                InstanceKind.PerDependency,
                Owned.Externally),
            new BuiltInOpenGenericRegistrationSource(
                typeof(System.Collections.Generic.IEnumerable<>),
                typeof(Enumerable.EnumerableServiceFactory<>),
                InstanceKind.PerDependency,
                Owned.Externally)
        };

        /// <summary>
        /// IFactory with one to four type arguments, each mapped to the FactoryServiceFactory of
        /// the same arity; added only when RegisterIFactorySources is true.
        /// </summary>
        private static readonly BuiltInOpenGenericRegistrationSource[] _factoriesDynamicSources =
        {
            new BuiltInOpenGenericRegistrationSource(
                typeof(IFactory<>),
                typeof(AutoFactories.FactoryServiceFactory<>),
                InstanceKind.PerDependency,
                Owned.Externally),
            new BuiltInOpenGenericRegistrationSource(
                typeof(IFactory<,>),
                typeof(AutoFactories.FactoryServiceFactory<,>),
                InstanceKind.PerDependency,
                Owned.Externally),
            new BuiltInOpenGenericRegistrationSource(
                typeof(IFactory<,,>),
                typeof(AutoFactories.FactoryServiceFactory<,,>),
                InstanceKind.PerDependency,
                Owned.Externally),
            new BuiltInOpenGenericRegistrationSource(
                typeof(IFactory<,,,>),
                typeof(AutoFactories.FactoryServiceFactory<,,,>),
                InstanceKind.PerDependency,
                Owned.Externally)
        };
    }
}
