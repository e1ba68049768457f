/*
 * An exception with a message only, deriving directly from Exception.
 */
using System;

namespace Core.Container.Registration
{
    public class InvalidRegistrationException : Exception
    {
        public InvalidRegistrationException(string message)
            : base(message)
        {
        }
    }
}
