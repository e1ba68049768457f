/*
 * Creates an instance, resolving what it needs from the given context.
 */
namespace Core.Container.Creation
{
    public interface IDependencyFactory
    {
        object Create(IComponentContext resolutionContext);
    }
}
