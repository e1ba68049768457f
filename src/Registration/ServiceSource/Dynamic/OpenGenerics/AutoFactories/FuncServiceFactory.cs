/*
 * Factories for Func delegates with zero to seven parameters, registered as built-in open generics
 * by ContainerBuilder. Create returns a delegate that captures the component context it was given;
 * each call of the delegate resolves TService anew through that context. The parameterized forms
 * pass the call's arguments to Resolve as a parameters provider built by
 * ParametersProviderFactory, keyed by the declared parameter types.
 */
using System;

namespace Core.Container.Registration.ServiceSource.Dynamic.OpenGenerics.AutoFactories
{
    /// <summary>
    /// Backs Func&lt;TService&gt;; each call of the returned delegate resolves TService.
    /// </summary>
    public class FuncServiceFactory<TService> : Creation.IDependencyFactory
    {
        /// <summary>
        /// The delegate keeps resolutionContext, so it resolves through that context for as long as
        /// the delegate is held.
        /// </summary>
        public object Create(IComponentContext resolutionContext)
        {
            return new Func<TService>(() => resolutionContext.Resolve<TService>());
        }
    }

    /// <summary>
    /// The last type argument is the result, matching the order of Func itself.
    /// </summary>
    public class FuncServiceFactory<TParameter1, TService> : Creation.IDependencyFactory
    {
        public object Create(IComponentContext resolutionContext)
        {
            // Example: a Func<string, IFoo> called with "a" resolves IFoo with a provider that
            // answers "a" for requests of type string.
            return new Func<TParameter1, TService>(p1 => resolutionContext.Resolve<TService>(
                ResolutionContext.Parameters.ParametersProviderFactory.Create(p1)));
        }
    }

    public class FuncServiceFactory<TParameter1, TParameter2, TService> : Creation.IDependencyFactory
    {
        public object Create(IComponentContext resolutionContext)
        {
            // Arguments are keyed by TParameter1 and TParameter2; if those are the same type, only
            // p1 is ever supplied.
            return new Func<TParameter1, TParameter2, TService>((p1, p2) => resolutionContext.Resolve<TService>(
                ResolutionContext.Parameters.ParametersProviderFactory.Create(p1, p2)));
        }
    }

    public class FuncServiceFactory<TParameter1, TParameter2, TParameter3, TService> : Creation.IDependencyFactory
    {
        public object Create(IComponentContext resolutionContext)
        {
            return new Func<TParameter1, TParameter2, TParameter3, TService>((p1, p2, p3) => resolutionContext.Resolve<TService>(
                ResolutionContext.Parameters.ParametersProviderFactory.Create(p1, p2, p3)));
        }
    }

    public class FuncServiceFactory<TParameter1, TParameter2, TParameter3, TParameter4, TService> : Creation.IDependencyFactory
    {
        public object Create(IComponentContext resolutionContext)
        {
            // From four parameters on, the factory returns an array-backed provider; values are
            // boxed but matched the same way.
            return new Func<TParameter1, TParameter2, TParameter3, TParameter4,
                TService>((p1, p2, p3, p4) => resolutionContext.Resolve<TService>(
                ResolutionContext.Parameters.ParametersProviderFactory.Create(p1, p2, p3, p4)));
        }
    }

    public class FuncServiceFactory<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TService> : Creation.IDependencyFactory
    {
        public object Create(IComponentContext resolutionContext)
        {
            return new Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5,
                TService>((p1, p2, p3, p4, p5) => resolutionContext.Resolve<TService>(
                ResolutionContext.Parameters.ParametersProviderFactory.Create(p1, p2, p3, p4, p5)));
        }
    }

    public class FuncServiceFactory<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TService> : Creation.IDependencyFactory
    {
        public object Create(IComponentContext resolutionContext)
        {
            return new Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6,
                TService>((p1, p2, p3, p4, p5, p6) => resolutionContext.Resolve<TService>(
                ResolutionContext.Parameters.ParametersProviderFactory.Create(p1, p2, p3, p4, p5, p6)));
        }
    }

    public class FuncServiceFactory<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7, TService> :
        Creation.IDependencyFactory
    {
        public object Create(IComponentContext resolutionContext)
        {
            // Seven parameters is the largest arity here, matching Func<,,,,,,,>, the largest Func
            // registered in ContainerBuilder.
            return new Func<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7,
                TService>((p1, p2, p3, p4, p5, p6, p7) => resolutionContext.Resolve<TService>(
                ResolutionContext.Parameters.ParametersProviderFactory.Create(p1, p2, p3, p4, p5, p6, p7)));
        }
    }
}
