/*
 * One chaining step that adds another open generic service type.
 */
using System;

namespace Core.Container.Build.Generic
{
    public interface IGenericRegistrationBuilder
    {
        IGenericRegistrationBuilder As(Type openGenericServiceType);
    }
}
