namespace Core.Container.Registration.ResolutionContext
{
    /// <summary>
    /// The container a dynamic source is searched in, so a source can look at what it already
    /// serves.
    /// </summary>
    public interface IDynamicRegistrationSearchContext : IComponentContext
    {
    }
}
