/*
 * A module that adds its own registrations to the given container builder.
 */
using Core.Container.Build;

namespace Core.Container.Modules
{
    public interface IAssemblyModule
    {
        void RegisterServices(IContainerBuilder containerBuilder);
    }
}
