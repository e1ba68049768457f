/*
 * Contract for anything that yields a service object for a resolution context.
 */
namespace Core.Container.Registration.ServiceSource
{
    public interface IServiceSource
    {
        object Resolve(ResolutionContext.IResolutionContext resolutionContext);
    }
}
