/*
 * Tells a scope's instance storage whether it belongs to a root or a child scope.
 */
namespace Core.Container.Attributes
{
    public enum LifetimeScopeKind
    {
        Root,
        Child
    }
}
