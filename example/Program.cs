/*
 * Builds a container with one registration of each lifetime and prints whether resolved instances
 * are shared, fresh or scoped. Settings is handed over ready-made. Greeter is created once by
 * reflection, and RequestId and Message are made anew for each dependency. UnitOfWork is kept once
 * per lifetime scope, and Repository<> serves IRepository<> by closing the open generic. A child
 * scope is then begun from the root, its UnitOfWork is compared with the root's, and its disposed
 * flag is read after the scope ends.
 */
using System;
using Core.Container.Build;
using Core.Container.Creation;

namespace Core.Container.Example
{
    public class Settings
    {
    }

    public class Greeter
    {
        public Greeter(Settings settings)
        {
            Settings = settings;
        }

        public Settings Settings { get; }
    }

    public class RequestId
    {
        /// <summary>
        /// All RequestId objects share this counter. Each construction increments it before
        /// reading, so in this program the first RequestId gets 1 and the second gets 2.
        /// </summary>
        private static int _next;

        public int Value { get; } = ++_next;
    }

    public class UnitOfWork : IDisposable
    {
        public bool Disposed { get; private set; }

        public void Dispose() => Disposed = true;
    }

    public interface IRepository<T>
    {
    }

    public class Repository<T> : IRepository<T>
    {
    }

    public class Message
    {
        public Message(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    public static class Program
    {
        public static void Main()
        {
            var builder = new ContainerBuilder();
            builder.RegisterInstance(new Settings());
            builder.RegisterSingleInstance(typeof(Greeter), new ReflectionDependencyFactory(typeof(Greeter)));
            builder.RegisterInstancePerDependency(typeof(RequestId), new DelegateDependencyFactory(context => new RequestId()));
            builder.RegisterInstancePerLifetimeScope(typeof(UnitOfWork));
            // The source is stored under Repository<> by the builder's With, and As stores the
            // same source under IRepository<>. A request for IRepository<int> is then closed over
            // int.
            builder.RegisterSingleInstanceGeneric(typeof(Repository<>)).As(typeof(IRepository<>));
            builder.RegisterInstancePerDependency(typeof(Message), new ReflectionDependencyFactory(typeof(Message)));

            using (var container = builder.Build())
            {
                var greeter = container.Resolve<Greeter>();
                Console.WriteLine($"Greeter is shared: {ReferenceEquals(greeter, container.Resolve<Greeter>())}; " +
                    $"it got the registered Settings: {ReferenceEquals(greeter.Settings, container.Resolve<Settings>())}");
                // These are two separate Resolve calls, so each builds its own RequestId and the
                // printed values differ, here 1 and 2.
                Console.WriteLine($"RequestId per dependency: {container.Resolve<RequestId>().Value}, {container.Resolve<RequestId>().Value}");
                Console.WriteLine($"IRepository<int> is a Repository<int>: {container.Resolve<IRepository<int>>() is Repository<int>}");
                Console.WriteLine($"Func<string, Message> built: {container.Resolve<Func<string, Message>>()("hello").Text}");

                // It is declared outside the scope's using block so that it can still be read
                // after that block has disposed the scope.
                UnitOfWork scoped;
                using (var scope = container.BeginLifetimeScope())
                {
                    scoped = scope.Resolve<UnitOfWork>();
                    Console.WriteLine($"UnitOfWork is one per scope: {ReferenceEquals(scoped, scope.Resolve<UnitOfWork>())}, " +
                        $"not the root's: {!ReferenceEquals(scoped, container.Resolve<UnitOfWork>())}");
                }

                // This reads the flag after the using block has called Dispose on the scope, which
                // disposes that scope's storage.
                Console.WriteLine($"the scope's UnitOfWork was disposed with it: {scoped.Disposed}");
            }
        }
    }
}
