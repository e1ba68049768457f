/*
 * Serves T[] requests by returning the result of ResolveAll<T> on the resolution context's default
 * component context.
 */
namespace Core.Container.Registration.ServiceSource.Dynamic.Array
{
    public class ArrayServiceSource<T> : IServiceSource
    {
        public object Resolve(ResolutionContext.IResolutionContext resolutionContext)
        {
            return resolutionContext.DefaultComponentContext.ResolveAll<T>();
        }
    }
}
