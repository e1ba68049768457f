/*
 * Adds a service source to the prototype under one type. It then lets the same source be added
 * under further service types through As.
 */
using System;
using Core.Container.Registration.ServiceSource;

namespace Core.Container.Build
{
    public class RegistrationBuilder : IRegistrationBuilder
    {
        private readonly IContainerPrototype _containerPrototype;
        private readonly IServiceSource _serviceSource;

        public RegistrationBuilder(IContainerPrototype containerPrototype)
            : this(containerPrototype, null)
        {
        }

        private RegistrationBuilder(IContainerPrototype containerPrototype, IServiceSource serviceSource)
        {
            _containerPrototype = containerPrototype;
            _serviceSource = serviceSource;
        }

        /// <summary>
        /// Registers the source under the type; the builder returned adds further types to it.
        /// </summary>
        public IRegistrationBuilder With(Type type, IServiceSource serviceSource)
        {
            _containerPrototype.AddServiceSource(type, serviceSource);
            // The new builder carries the source just added, so later As calls reuse that object.
            return new RegistrationBuilder(_containerPrototype, serviceSource);
        }

        /// <summary>
        /// For example, With(typeof(Foo), s).As&lt;IFoo&gt;() appends the same s to the lists of
        /// both Foo and IFoo.
        /// </summary>
        public IRegistrationBuilder As<TService>() => With(typeof(TService), _serviceSource);
    }
}
