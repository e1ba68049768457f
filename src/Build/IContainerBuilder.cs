/*
 * The registration surface used before a container is built. It registers ready instances,
 * factories and types under the single, per-dependency and per-lifetime-scope lifetimes, and open
 * generic types under the same three lifetimes. It also accepts modules, dynamic sources and
 * fallback contexts. Non-generic registrations return a builder whose As adds service types, and
 * generic ones return a builder that adds open generic service types.
 */
using System;
using Core.Container.Attributes;
using Core.Container.Build.Generic;
using Core.Container.Creation;
using Core.Container.Modules;
using Core.Container.Registration.ServiceSource.Dynamic;

namespace Core.Container.Build
{
    public interface IContainerBuilder
    {
        /// <summary>
        /// Only reference types are accepted as ready instances.
        /// </summary>
        IRegistrationBuilder RegisterInstance<T>(T instance) where T : class;

        IRegistrationBuilder RegisterSingleInstance(
            Type implementorType,
            IDependencyFactory instanceFactory,
            Owned owned = Owned.ByLifetimeScope,
            string featureKey = null);

        IRegistrationBuilder RegisterInstancePerDependency(
            Type implementorType,
            IDependencyFactory instanceFactory,
            string featureKey = null);

        /// <summary>
        /// Unlike the single and per-dependency forms, this form takes no factory, only the
        /// instance type.
        /// </summary>
        IRegistrationBuilder RegisterInstancePerLifetimeScope(
            Type instanceType,
            Owned owned = Owned.ByLifetimeScope,
            string featureKey = null);

        /// <summary>
        /// Generic registrations take an open type definition and no factory.
        /// </summary>
        IGenericRegistrationBuilder RegisterSingleInstanceGeneric(Type openGenericType, Owned owned = Owned.ByLifetimeScope);

        IGenericRegistrationBuilder RegisterInstancePerDependencyGeneric(Type openGenericType);

        IGenericRegistrationBuilder RegisterInstancePerLifetimeScopeGeneric(
            Type openGenericType,
            Owned owned = Owned.ByLifetimeScope);

        void Delegate<T>(IComponentContext toComponentContext) where T : class;

        void ForOwnContainerOnly(Action<IContainerBuilder> registrations);

        void RegisterModule(IAssemblyModule assemblyModule);

        void RegisterSource(IDynamicRegistrationSource dynamicRegistrationSource);

        void RegisterFallbackContext(IComponentContext componentContext);
    }
}
