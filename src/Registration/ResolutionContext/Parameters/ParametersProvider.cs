/*
 * Fixed-arity parameter providers for one to three arguments, keeping each value in a typed field
 * instead of an array of boxed holders. A requested type is compared with each type argument in
 * order, by exact equality.
 */
using System;

namespace Core.Container.Registration.ResolutionContext.Parameters
{
    public class ParametersProvider<TParameter> : IParametersProvider
    {
        private readonly TParameter _parameter;

        public ParametersProvider(TParameter parameter)
        {
            _parameter = parameter;
        }

        public bool TryResolveParameter(Type parameterType, out object parameter)
        {
            // Exact match only: a provider for string does not answer a request for object.
            if (parameterType == typeof(TParameter))
            {
                parameter = _parameter;
                return true;
            }

            // With no match the out value is null and false tells the caller to fall back to the
            // container.
            parameter = null;
            return false;
        }
    }

    /// <summary>
    /// Two-argument form; types are checked in the order TParameter1, TParameter2.
    /// </summary>
    public class ParametersProvider<TParameter1, TParameter2> : IParametersProvider
    {
        private readonly TParameter1 _parameter1;
        private readonly TParameter2 _parameter2;

        public ParametersProvider(TParameter1 parameter1, TParameter2 parameter2)
        {
            _parameter1 = parameter1;
            _parameter2 = parameter2;
        }

        public bool TryResolveParameter(Type parameterType, out object parameter)
        {
            // If two type arguments are the same type, the first one always wins:
            // ParametersProvider<int, int>(1, 2) answers 1 for int and never returns 2.
            if (parameterType == typeof(TParameter1))
            {
                parameter = _parameter1;
                return true;
            }

            if (parameterType == typeof(TParameter2))
            {
                parameter = _parameter2;
                return true;
            }

            parameter = null;
            return false;
        }
    }

    /// <summary>
    /// Three-argument form; four or more arguments go to ArrayParametersProvider through
    /// ParametersProviderFactory.
    /// </summary>
    public class ParametersProvider<TParameter1, TParameter2, TParameter3> : IParametersProvider
    {
        private readonly TParameter1 _parameter1;
        private readonly TParameter2 _parameter2;
        private readonly TParameter3 _parameter3;

        public ParametersProvider(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3)
        {
            _parameter1 = parameter1;
            _parameter2 = parameter2;
            _parameter3 = parameter3;
        }

        public bool TryResolveParameter(Type parameterType, out object parameter)
        {
            if (parameterType == typeof(TParameter1))
            {
                parameter = _parameter1;
                return true;
            }

            if (parameterType == typeof(TParameter2))
            {
                parameter = _parameter2;
                return true;
            }

            if (parameterType == typeof(TParameter3))
            {
                parameter = _parameter3;
                return true;
            }

            parameter = null;
            return false;
        }
    }
}
