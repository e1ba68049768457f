/*
 * Invokes an event delegate only if it is non-null, so raising an unsubscribed event does nothing.
 */
namespace Core.Container.Extensions
{
    internal static class EventExtensions
    {
        public static void Raise(this System.Action handler)
        {
            handler?.Invoke();
        }

        public static void Raise<T>(this System.Action<T> handler, T parameter)
        {
            handler?.Invoke(parameter);
        }
    }
}
