/*
 * Records open generic registrations on a container prototype and lets one dynamic source be
 * listed under further open generic types. Each With call stores the source by type definition and
 * returns a new builder that holds that source, so chained As calls reuse it.
 */
using System;
using Core.Container.Registration.ServiceSource.Dynamic;

namespace Core.Container.Build.Generic
{
    public class GenericRegistrationBuilder : IGenericRegistrationBuilder
    {
        private readonly IContainerPrototype _containerPrototype;
        private readonly IDynamicRegistrationSource _dynamicRegistrationSource;

        public GenericRegistrationBuilder(IContainerPrototype containerPrototype)
            : this(containerPrototype, null)
        {
        }

        private GenericRegistrationBuilder(
            IContainerPrototype containerPrototype,
            IDynamicRegistrationSource dynamicRegistrationSource)
        {
            _containerPrototype = containerPrototype;
            _dynamicRegistrationSource = dynamicRegistrationSource;
        }

        /// <summary>
        /// Registers the source under the open generic type; the builder returned adds further
        /// open generic service types to it.
        /// </summary>
        public IGenericRegistrationBuilder With(Type openGenericType, IDynamicRegistrationSource dynamicRegistrationSource)
        {
            _containerPrototype.AddOpenGenericRegistrationSource(openGenericType, dynamicRegistrationSource);
            // The returned builder holds the source just stored, and this builder is left
            // unchanged.
            return new GenericRegistrationBuilder(_containerPrototype, dynamicRegistrationSource);
        }

        /// <summary>
        /// For example, after With(typeof(Repository&lt;&gt;), s), calling
        /// As(typeof(IRepository&lt;&gt;)) stores the same s under IRepository&lt;&gt;, so both
        /// definitions lead to one source.
        /// </summary>
        public IGenericRegistrationBuilder As(Type openGenericServiceType) =>
            With(openGenericServiceType, _dynamicRegistrationSource);
    }
}
