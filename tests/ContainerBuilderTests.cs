/*
 * Tests ContainerBuilder registration kinds and the containers they build: lifetimes, ownership
 * and disposal, creation events, lookup order across own, compile-time, dynamic and fallback
 * sources, error reporting, parameters, delegation and modules. Most tests register into a new
 * builder, build, and compare resolved objects by reference.
 */
using System;
using System.Collections.Generic;
using Core.Container.Attributes;
using Core.Container.Build;
using Core.Container.Creation;
using Core.Container.Extensions;
using Core.Container.Modules;
using Core.Container.Registration;
using Core.Container.Registration.ResolutionContext.Parameters;
using Xunit;

namespace Core.Container.Tests
{
    public class ContainerBuilderTests
    {
        [Fact]
        public void RegisterInstance_ResolvesThatInstance_AndRefusesNull()
        {
            var builder = new ContainerBuilder();
            var dependency = new Dependency();
            builder.RegisterInstance(dependency);

            Assert.Same(dependency, builder.Build().Resolve<Dependency>());
            // A null instance is refused at registration with InvalidOperationException, even
            // after the builder has been built once.
            Assert.Throws<InvalidOperationException>(() => builder.RegisterInstance<Dependency>(null));
        }

        [Fact]
        public void SingleInstance_IsCreatedOnce_WithItsDependenciesFromTheRoot()
        {
            var builder = new ContainerBuilder();
            builder.RegisterInstancePerLifetimeScope(typeof(Dependency));
            builder.RegisterSingleInstance(typeof(Consumer), new ReflectionDependencyFactory(typeof(Consumer)));
            var container = builder.Build();
            var scope = container.BeginLifetimeScope();

            // Resolving first from the child scope still creates the single Consumer in the root,
            // so its Dependency is the root's per-scope instance, not the scope's.
            var consumer = scope.Resolve<Consumer>();

            Assert.Same(consumer, container.Resolve<Consumer>());
            Assert.Same(container.Resolve<Dependency>(), consumer.Dependency);
        }

        [Fact]
        public void SingleInstance_WithDelegateFactory_CallsTheDelegateOnce()
        {
            var calls = 0;
            var builder = new ContainerBuilder();
            builder.RegisterSingleInstance(
                typeof(Dependency),
                new DelegateDependencyFactory(context => { calls++; return new Dependency(); }));
            var container = builder.Build();

            // Root and scope share one instance, so the delegate counter ends at 1.
            Assert.Same(container.Resolve<Dependency>(), container.BeginLifetimeScope().Resolve<Dependency>());
            Assert.Equal(1, calls);
        }

        [Fact]
        public void InstancePerDependency_IsNewAtEachResolve()
        {
            var builder = new ContainerBuilder();
            builder.RegisterInstancePerDependency(typeof(Dependency), new ReflectionDependencyFactory(typeof(Dependency)));
            var container = builder.Build();

            // Per dependency: two resolves in the same scope give two objects.
            Assert.NotSame(container.Resolve<Dependency>(), container.Resolve<Dependency>());
        }

        [Fact]
        public void InstancePerLifetimeScope_IsOnePerScope()
        {
            var builder = new ContainerBuilder();
            builder.RegisterInstancePerLifetimeScope(typeof(Dependency));
            var container = builder.Build();
            var scope = container.BeginLifetimeScope();

            Assert.Same(container.Resolve<Dependency>(), container.Resolve<Dependency>());
            Assert.Same(scope.Resolve<Dependency>(), scope.Resolve<Dependency>());
            // Root and child scope each keep their own per-scope instance.
            Assert.NotSame(container.Resolve<Dependency>(), scope.Resolve<Dependency>());
        }

        [Fact]
        public void As_RegistersTheSameSingleInstanceUnderTheServiceType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterSingleInstance(typeof(Service), new ReflectionDependencyFactory(typeof(Service))).As<IService>();
            var container = builder.Build();

            // As adds the service type for the same single instance, so both lookups give one
            // object.
            Assert.Same(container.Resolve<Service>(), container.Resolve<IService>());
        }

        [Fact]
        public void Dispose_DisposesOnlyTheInstancesOwnedByTheScope()
        {
            var builder = new ContainerBuilder();
            builder.RegisterInstancePerLifetimeScope(typeof(Service));
            builder.RegisterInstancePerLifetimeScope(typeof(Consumer), Owned.Externally);
            builder.RegisterInstance(new Dependency());
            builder.RegisterInstancePerDependency(typeof(IService), new DelegateDependencyFactory(context => new Service()));
            var container = builder.Build();
            var scope = container.BeginLifetimeScope();
            var scoped = scope.Resolve<Service>();
            var rootScoped = container.Resolve<Service>();
            var external = scope.Resolve<Consumer>();
            var perDependency = (Service)scope.Resolve<IService>();

            // Only the child scope's own per-scope Service is disposed: the root's Service belongs
            // to the root, Consumer is owned externally, and the per-dependency Service is never
            // kept by storage.
            scope.Dispose();
            Assert.True(scoped.Disposed);
            Assert.False(rootScoped.Disposed || external.Disposed || perDependency.Disposed);

            // Disposing the container disposes the root's per-scope Service.
            container.Dispose();
            Assert.True(rootScoped.Disposed);
        }

        [Fact]
        public void Creation_RaisesWillCreateInstanceBefore_AndDidCreateInstanceAfter()
        {
            var builder = new ContainerBuilder();
            builder.RegisterSingleInstance(
                typeof(Dependency),
                new ReflectionDependencyFactory(typeof(Dependency)),
                featureKey: "feature");
            builder.RegisterInstancePerLifetimeScope(typeof(Consumer));
            var container = builder.Build();
            var events = new List<string>();
            // Consumer has no feature key, which the interpolation renders as nothing, hence the
            // double space in the expected line below.
            container.InstanceEventsMediator.WillCreateInstance += args => events.Add(
                $"will {args.Type.Name} {args.FeatureKey} {args.InstanceKind} {args.LifetimeScopeKind}");
            container.InstanceEventsMediator.DidCreateInstance += type => events.Add("did " + type.Name);

            var scope = container.BeginLifetimeScope();
            scope.Resolve<Consumer>();
            scope.Resolve<Consumer>();

            // Consumer's will event comes first, Dependency is created in the root as a single
            // instance while Consumer is being built, and the second Resolve adds nothing because
            // the scope keeps Consumer.
            Assert.Equal(
                new[]
                {
                    "will Consumer  PerLifetimeScope Child",
                    "will Dependency feature Single Root",
                    "did Dependency",
                    "did Consumer"
                },
                events);
        }

        [Fact]
        public void Resolve_GivesTheLatestRegistration_ResolveAllGivesAllInOrder()
        {
            var builder = new ContainerBuilder();
            var first = new Dependency();
            var latest = new Dependency();
            builder.RegisterInstance(first);
            builder.RegisterInstance(latest);
            var container = builder.Build();

            // Resolve gives the latest registration, ResolveAll every registration in registration
            // order.
            Assert.Same(latest, container.Resolve<Dependency>());
            Assert.Equal(new[] { first, latest }, container.ResolveAll<Dependency>());
        }

        [Fact]
        public void CompileTimeRegistrations_AnswerAfterOwnRegistrations()
        {
            var compiled = new Dependency();
            var own = new Dependency();
            var compileTimeRegistrations = new OneTypeSource(typeof(Dependency), compiled);
            var withoutOwn = new ContainerBuilder { CompileTimeRegistrations = compileTimeRegistrations };
            var withOwn = new ContainerBuilder { CompileTimeRegistrations = compileTimeRegistrations };
            withOwn.RegisterInstance(own);

            // Without an own registration the compile-time one answers; with one, the own
            // registration wins.
            Assert.Same(compiled, withoutOwn.Build().Resolve<Dependency>());
            Assert.Same(own, withOwn.Build().Resolve<Dependency>());
        }

        [Fact]
        public void RegisterSource_IsConsultedBeforeArrays()
        {
            var builder = new ContainerBuilder();
            var fromSource = new[] { new Dependency() };
            builder.RegisterInstance(new Dependency());
            builder.RegisterSource(new OneTypeSource(typeof(Dependency[]), fromSource));

            // The registered source answers for Dependency[] instead of the built-in array made
            // from the one registered Dependency, as the Same check on the source's array shows.
            Assert.Same(fromSource, builder.Build().Resolve<Dependency[]>());
        }

        [Fact]
        public void FallbackContexts_AnswerInTheOrderAdded_WhatNothingElseHas()
        {
            var own = new Service();
            var builder = new ContainerBuilder();
            builder.RegisterInstance(own);
            var first = BuildWith(new Dependency());
            builder.RegisterFallbackContext(BuildWith(new Service()));
            builder.RegisterFallbackContext(first);
            builder.RegisterFallbackContext(BuildWith(new Dependency()));
            var container = builder.Build();

            // Own registrations win over fallbacks. Dependency comes from first, the second
            // fallback added, because the earlier fallback only has a Service and the later one is
            // never asked.
            Assert.Same(own, container.Resolve<Service>());
            Assert.Same(first.Resolve<Dependency>(), container.Resolve<Dependency>());
            Assert.True(container.HasService(typeof(Dependency)));
            // HasService also looks through fallbacks; a type none of them registers reports
            // false.
            Assert.False(container.HasService(typeof(Consumer)));
        }

        [Fact]
        public void MissingService_ThrowsEmptyRegistration_FoundDeepInADependencyChain()
        {
            var builder = new ContainerBuilder();
            builder.RegisterInstancePerDependency(typeof(Consumer), new ReflectionDependencyFactory(typeof(Consumer)));
            builder.RegisterInstancePerDependency(typeof(IService), new DelegateDependencyFactory(c => c.Resolve<Consumer>()));
            var container = builder.Build();

            // A direct resolve of an unregistered type throws EmptyRegistrationException naming
            // that type.
            var missing = Assert.Throws<EmptyRegistrationException>(() => container.Resolve<Dependency>());
            Assert.Contains(typeof(Dependency).FullName, missing.Message);
            // Through the chain IService, Consumer, Dependency, the outer exception is a
            // RuntimeContainerException naming IService, and GetEmptyRegistrationException digs
            // out the inner one naming Dependency.
            var chain = Assert.Throws<RuntimeContainerException>(() => container.Resolve<IService>());
            Assert.Contains(typeof(IService).FullName, chain.Message);
            Assert.Contains(typeof(Dependency).FullName, chain.GetEmptyRegistrationException().Message);
        }

        [Fact]
        public void Build_RefusesATypeWithoutExactlyOnePublicConstructor()
        {
            var builder = new ContainerBuilder();
            builder.RegisterInstancePerLifetimeScope(typeof(TwoConstructors));

            // TwoConstructors has two public constructors, so building with it registered per
            // lifetime scope throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => builder.Build());
        }

        [Fact]
        public void ResolveWithParameters_FillsConstructorParametersOfTheSuppliedTypes()
        {
            var builder = new ContainerBuilder();
            builder.RegisterInstance(new Dependency());
            builder.RegisterInstancePerDependency(typeof(Consumer), new ReflectionDependencyFactory(typeof(Consumer)));
            var container = builder.Build();
            var supplied = new Dependency();

            // A supplied object fills the constructor parameter of its type, whether passed
            // directly or as a Parameter with an explicit type; without parameters the registered
            // Dependency is used.
            Assert.Same(supplied, container.Resolve<Consumer>(ParametersProviderFactory.Create(supplied)).Dependency);
            Assert.Same(
                supplied,
                container.Resolve<Consumer>(
                    ParametersProviderFactory.Create(new Parameter(typeof(Dependency), supplied))).Dependency);
            Assert.NotSame(supplied, container.Resolve<Consumer>().Dependency);
        }

        [Fact]
        public void Delegate_AnswersFromTheOtherContext()
        {
            var other = BuildWith(new Dependency());
            var builder = new ContainerBuilder();
            builder.Delegate<Dependency>(other);

            // Delegate answers Dependency from the other container, even when resolving from a
            // child scope.
            Assert.Same(other.Resolve<Dependency>(), builder.Build().BeginLifetimeScope().Resolve<Dependency>());
        }

        [Fact]
        public void RegisterModule_RefusesASecondModuleOfOneType_UnlessTheFirstThrew()
        {
            var builder = new ContainerBuilder();

            // The throwing module aborts its registration, so a second module of the same type is
            // accepted afterwards, while a third is refused with InvalidRegistrationException.
            Assert.Throws<InvalidOperationException>(() => builder.RegisterModule(new Module { Throws = true }));
            builder.RegisterModule(new Module());
            Assert.Throws<InvalidRegistrationException>(() => builder.RegisterModule(new Module()));
            Assert.True(builder.Build().HasService(typeof(Dependency)));
        }

        [Fact]
        public void ForOwnContainerOnly_RegistersIntoThisBuilder()
        {
            var builder = new ContainerBuilder();
            // The callback gets a registrations object that registers into this same builder.
            builder.ForOwnContainerOnly(registrations => registrations.RegisterInstancePerLifetimeScope(typeof(Dependency)));

            Assert.True(builder.Build().HasService(typeof(Dependency)));
        }

        /// <summary>
        /// Builds a container that holds just the given instance.
        /// </summary>
        private static IContainer BuildWith<T>(T instance) where T : class
        {
            var builder = new ContainerBuilder();
            builder.RegisterInstance(instance);
            return builder.Build();
        }

        /// <summary>
        /// Test module that registers Dependency per lifetime scope, or throws
        /// InvalidOperationException before registering anything when Throws is set.
        /// </summary>
        private class Module : IAssemblyModule
        {
            public bool Throws { get; set; }

            public void RegisterServices(IContainerBuilder containerBuilder)
            {
                if (Throws)
                {
                    throw new InvalidOperationException();
                }

                containerBuilder.RegisterInstancePerLifetimeScope(typeof(Dependency));
            }
        }
    }
}
