/*
 * A contract for a type that is completed by one Build call.
 */
namespace Core.Container.Build
{
    public interface IBuildable
    {
        void Build();
    }
}
