namespace Core.Container.Registration.ServiceSource.Dynamic.OpenGenerics.Lazy
{
    /// <summary>
    /// T is resolved at the first Value, against the context that created the Lazy.
    /// </summary>
    public class LazyServiceFactory<T> : Creation.IDependencyFactory
    {
        public object Create(IComponentContext resolutionContext) =>
            new System.Lazy<T>(() => resolutionContext.Resolve<T>());
    }
}
