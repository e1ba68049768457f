/*
 * Whether a lifetime scope or code outside it owns an instance.
 */
namespace Core.Container.Attributes
{
    public enum Owned
    {
        ByLifetimeScope,
        Externally
    }
}
