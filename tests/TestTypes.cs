/*
 * Types used by the container tests: plain and disposable classes, a consumer with a constructor
 * dependency, generic service types, and a single source type usable both as compile-time
 * registrations and as a dynamic registration source.
 */
using System;
using System.Text;
using Core.Container.Registration.ResolutionContext;
using Core.Container.Registration.ServiceSource;
using Core.Container.Registration.ServiceSource.Dynamic;
using Core.Container.Registry;

namespace Core.Container.Tests
{
    public class Dependency
    {
    }

    public interface IService
    {
    }

    public class Service : IService, IDisposable
    {
        /// <summary>
        /// Set by Dispose, so tests can see whether the container disposed the object.
        /// </summary>
        public bool Disposed { get; private set; }

        public void Dispose() => Disposed = true;
    }

    public class Consumer : IDisposable
    {
        public Consumer(Dependency dependency)
        {
            Dependency = dependency;
        }

        public Dependency Dependency { get; }
        public bool Disposed { get; private set; }

        public void Dispose() => Disposed = true;
    }

    /// <summary>
    /// Has two public constructors, for the test of the build-time refusal.
    /// </summary>
    public class TwoConstructors
    {
        public TwoConstructors()
        {
        }

        public TwoConstructors(Dependency dependency)
        {
        }
    }

    public interface IRepo<T>
    {
    }

    public class Repo<T> : IRepo<T>
    {
    }

    public class Target
    {
        /// <summary>
        /// Seven parameters of distinct types, so each Func or IFactory argument matches exactly
        /// one of them by type.
        /// </summary>
        public Target(string a, Version b, Uri c, StringBuilder d, Exception e, Random f, Dependency g)
        {
            // Keeps the arguments in parameter order, so Args[i] is the i-th constructor argument.
            Args = new object[] { a, b, c, d, e, f, g };
        }

        public object[] Args { get; }
    }

    /// <summary>
    /// Answers one type with one instance, as compile-time registrations or as a dynamic source.
    /// </summary>
    public class OneTypeSource : ICompileTimeRegistrations, IDynamicRegistrationSource
    {
        private readonly Type _type;
        private readonly object _instance;

        public OneTypeSource(Type type, object instance)
        {
            _type = type;
            _instance = instance;
        }

        public bool TryGetServiceSource(Type serviceType, out IServiceSource serviceSource)
        {
            // Each matching call wraps the instance in a new InstanceServiceSource; any other type
            // gives null and false.
            serviceSource = serviceType == _type ? new InstanceServiceSource(_instance) : null;
            return serviceSource != null;
        }

        public bool TryFindServiceSource(
            IDynamicRegistrationSearchContext searchContext,
            Type serviceType,
            out IServiceSource serviceSource) =>
            TryGetServiceSource(serviceType, out serviceSource);
    }
}
