/*
 * Joins items into one string with the separator; string.Join writes null items as empty text.
 */
using System.Collections.Generic;

namespace Core.Container.Extensions
{
    internal static class EnumerableExtensions
    {
        public static string JoinToString<T>(this IEnumerable<T> items, string separator)
        {
            return string.Join(separator, items);
        }
    }
}
