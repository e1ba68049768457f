/*
 * Typed wrappers that call the non-generic resolve methods and cast what they return.
 */
using System.Linq;
using Core.Container.Registration.ResolutionContext.Parameters;

namespace Core.Container
{
    public static class ComponentContextExtensions
    {
        /// <summary>
        /// A resolved object that is not a T fails the cast with InvalidCastException.
        /// </summary>
        public static T Resolve<T>(this IComponentContext componentContext) =>
            (T)componentContext.Resolve(typeof(T));

        public static T Resolve<T>(this IComponentContext componentContext, IParametersProvider parametersProvider) =>
            (T)componentContext.Resolve(typeof(T), parametersProvider);

        /// <summary>
        /// Cast&lt;T&gt; checks each element, so any element that is not a T throws as the array is
        /// built.
        /// </summary>
        public static T[] ResolveAll<T>(this IComponentContext componentContext) =>
            componentContext.ResolveAll(typeof(T)).Cast<T>().ToArray();
    }
}
