/*
 * Disposes an object only if it implements IDisposable; null and non-disposable objects are
 * ignored.
 */
using System;

namespace Core.Container.Extensions
{
    internal static class DisposableExtensions
    {
        public static void DisposeIfDisposable(this object disposable)
        {
            (disposable as IDisposable)?.Dispose();
        }
    }
}
