/*
 * A mutable value pairing an argument with the type it is matched under. Copies of it are
 * independent.
 */
using System;

namespace Core.Container.Registration.ResolutionContext.Parameters
{
    public struct Parameter
    {
        public Type ParameterType;
        public object Value;

        public Parameter(Type parameterType, object value)
        {
            ParameterType = parameterType;
            Value = value;
        }
    }
}
