/*
 * The lifetime kinds that decide how often an instance is created.
 */
namespace Core.Container.Attributes
{
    public enum InstanceKind
    {
        Single,
        PerLifetimeScope,
        PerDependency
    }
}
