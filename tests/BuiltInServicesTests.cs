/*
 * Tests the services the container provides without explicit registration: open generics closed
 * per requested type, Lazy, Func and IFactory with arguments, and IEnumerable and arrays of all
 * registrations. Each test builds a fresh container through the Build helper.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Core.Container.Build;
using Core.Container.Creation;
using Xunit;

namespace Core.Container.Tests
{
    public class BuiltInServicesTests
    {
        [Fact]
        public void OpenGenerics_AreClosedWithTheRequestedTypeArguments_InEachLifetime()
        {
            var single = Build(builder => builder.RegisterSingleInstanceGeneric(typeof(Repo<>)).As(typeof(IRepo<>)));
            Assert.IsType<Repo<int>>(single.Resolve<IRepo<int>>());
            // A single open-generic instance resolved from a child scope as the concrete Repo<int>
            // is the same object as IRepo<int> from the root, since one source is kept per closed
            // type.
            Assert.Same(single.Resolve<IRepo<int>>(), single.BeginLifetimeScope().Resolve<Repo<int>>());
            // Different type arguments close to different types, so int and string get separate
            // instances.
            Assert.NotSame(single.Resolve<IRepo<int>>(), single.Resolve<IRepo<string>>());

            var scoped = Build(builder => builder.RegisterInstancePerLifetimeScopeGeneric(typeof(Repo<>)).As(typeof(IRepo<>)));
            Assert.Same(scoped.Resolve<IRepo<int>>(), scoped.Resolve<IRepo<int>>());
            // Per lifetime scope: one instance within the root, and a separate one in a child
            // scope.
            Assert.NotSame(scoped.Resolve<IRepo<int>>(), scoped.BeginLifetimeScope().Resolve<IRepo<int>>());

            var perDependency = Build(builder => builder.RegisterInstancePerDependencyGeneric(typeof(Repo<>)).As(typeof(IRepo<>)));
            Assert.NotSame(perDependency.Resolve<IRepo<int>>(), perDependency.Resolve<IRepo<int>>());
        }

        [Fact]
        public void Lazy_ResolvesItsServiceAtTheFirstValue()
        {
            var created = 0;
            var container = Build(builder => builder.RegisterInstancePerDependency(
                typeof(Dependency),
                new DelegateDependencyFactory(context => { created++; return new Dependency(); })));

            // Resolving the Lazy does not call the factory; the counter stays 0 until Value is
            // read, and reading Value twice makes only one instance.
            var lazy = container.Resolve<Lazy<Dependency>>();
            Assert.Equal(0, created);
            Assert.Same(lazy.Value, lazy.Value);
            Assert.Equal(1, created);
        }

        [Fact]
        public void FuncAndIFactory_ResolveAtEachCall_WithTheirArgumentsAsParameters()
        {
            var container = Build(builder =>
            {
                builder.RegisterInstance("default");
                builder.RegisterInstance(new Version(1, 0));
                builder.RegisterInstance(new Uri("urn:default"));
                builder.RegisterInstance(new StringBuilder());
                builder.RegisterInstance(new Exception());
                builder.RegisterInstance(new Random());
                builder.RegisterInstance(new Dependency());
                // Target's seven parameters all have distinct types and every one is registered,
                // so any parameter not given by a Func argument comes from these registrations.
                builder.RegisterInstancePerDependency(typeof(Target), new ReflectionDependencyFactory(typeof(Target)));
            });
            var a = "a";
            var b = new Version(2, 0);
            var c = new Uri("urn:c");
            var d = new StringBuilder();
            var e = new Exception();
            var f = new Random();
            var g = new Dependency();

            // A parameterless Func resolves anew at each call because Target is per dependency.
            var func = container.Resolve<Func<Target>>();
            Assert.NotSame(func(), func());
            // Each Func argument fills the Target parameter of its type, at every arity up to
            // seven; for example the three-argument Func places c into Args[2] while d to g come
            // from registrations.
            Assert.Same(a, container.Resolve<Func<string, Target>>()(a).Args[0]);
            Assert.Same(b, container.Resolve<Func<string, Version, Target>>()(a, b).Args[1]);
            Assert.Same(c, container.Resolve<Func<string, Version, Uri, Target>>()(a, b, c).Args[2]);
            Assert.Same(d, container.Resolve<Func<string, Version, Uri, StringBuilder, Target>>()(a, b, c, d).Args[3]);
            Assert.Same(e, container.Resolve<Func<string, Version, Uri, StringBuilder, Exception, Target>>()(a, b, c, d, e).Args[4]);
            Assert.Same(
                f,
                container.Resolve<Func<string, Version, Uri, StringBuilder, Exception, Random, Target>>()(a, b, c, d, e, f).Args[5]);
            Assert.Same(
                g,
                container.Resolve<Func<string, Version, Uri, StringBuilder, Exception, Random, Dependency, Target>>()(
                    a, b, c, d, e, f, g).Args[6]);

            // IFactory behaves like Func, with Create taking the arguments; arities up to three
            // are checked here.
            var factory = container.Resolve<IFactory<Target>>();
            Assert.NotSame(factory.Create(), factory.Create());
            Assert.Same(a, container.Resolve<IFactory<string, Target>>().Create(a).Args[0]);
            Assert.Same(b, container.Resolve<IFactory<string, Version, Target>>().Create(a, b).Args[1]);
            Assert.Same(c, container.Resolve<IFactory<string, Version, Uri, Target>>().Create(a, b, c).Args[2]);
        }

        [Fact]
        public void IFactory_IsNotServed_WhenIFactorySourcesAreOff()
        {
            var builder = new ContainerBuilder { RegisterIFactorySources = false };
            builder.RegisterInstancePerLifetimeScope(typeof(Dependency));
            var container = builder.Build();

            // With RegisterIFactorySources off, IFactory is not served while Func still is.
            Assert.False(container.HasService(typeof(IFactory<Dependency>)));
            Assert.True(container.HasService(typeof(Func<Dependency>)));
        }

        [Fact]
        public void EnumerableAndArray_GiveEveryRegistrationInOrder_OrNone()
        {
            var first = new Dependency();
            var second = new Dependency();
            var container = Build(builder =>
            {
                builder.RegisterInstance(first);
                builder.RegisterInstance(second);
            });

            Assert.Equal(new[] { first, second }, container.Resolve<IEnumerable<Dependency>>());
            Assert.Equal(new[] { first, second }, container.Resolve<Dependency[]>());
            // A type with no registration gives an empty sequence or array rather than an
            // exception.
            Assert.Empty(container.Resolve<IEnumerable<Service>>());
            Assert.Empty(container.Resolve<Service[]>());
        }

        /// <summary>
        /// Builds a fresh container after letting the caller register into its builder.
        /// </summary>
        private static IContainer Build(Action<ContainerBuilder> registrations)
        {
            var builder = new ContainerBuilder();
            registrations(builder);
            return builder.Build();
        }
    }
}
