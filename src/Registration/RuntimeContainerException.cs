/*
 * The base for exceptions raised while resolving, such as a missing registration.
 */
using System;

namespace Core.Container.Registration
{
    public class RuntimeContainerException : Exception
    {
        public RuntimeContainerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
