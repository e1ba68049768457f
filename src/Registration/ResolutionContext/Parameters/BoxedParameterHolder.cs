/*
 * Pairs a boxed argument value with the type it should match; the type is kept separately because
 * the value may be null.
 */
using System;

namespace Core.Container.Registration.ResolutionContext.Parameters
{
    public struct BoxedParameterHolder
    {
        public object Parameter;
        public Type ParameterType;

        public BoxedParameterHolder(Type parameterType, object parameter)
        {
            Parameter = parameter;
            ParameterType = parameterType;
        }
    }
}
