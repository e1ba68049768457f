/*
 * Walks the InnerException chain from the given exception and returns the first
 * EmptyRegistrationException, which may be the exception itself, or null when the chain holds
 * none.
 */
using System;
using JetBrains.Annotations;

namespace Core.Container.Extensions
{
    public static class ExceptionExtensions
    {
        [CanBeNull]
        public static Registration.EmptyRegistrationException GetEmptyRegistrationException(
            this Registration.RuntimeContainerException runtimeContainerException)
        {
            Exception exception = runtimeContainerException;
            while (exception != null && !(exception is Registration.EmptyRegistrationException))
            {
                exception = exception.InnerException;
            }

            return (Registration.EmptyRegistrationException)exception;
        }
    }
}
