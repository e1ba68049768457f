namespace Core.Container.Registration.ServiceSource.Dynamic.OpenGenerics.Enumerable
{
    /// <summary>
    /// Every registration of T, in registration order; empty when there is none.
    /// </summary>
    public class EnumerableServiceFactory<T> : Creation.IDependencyFactory
    {
        public object Create(IComponentContext resolutionContext) => resolutionContext.ResolveAll<T>();
    }
}
