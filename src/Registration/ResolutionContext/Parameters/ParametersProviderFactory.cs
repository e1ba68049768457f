/*
 * Builds an IParametersProvider from one to seven typed arguments or from Parameter objects. One
 * to three arguments use the generic ParametersProvider classes; four or more, and the Parameter
 * overload, use ArrayParametersProvider with one holder per argument. The type recorded for each
 * argument is the generic type argument at the call site, not the value's runtime type, so
 * Create<IFoo>(foo) answers requests for IFoo only. The Func auto factories call these overloads
 * with their own parameter types.
 */
using System.Linq;

namespace Core.Container.Registration.ResolutionContext.Parameters
{
    public class ParametersProviderFactory
    {
        /// <summary>
        /// TParameter is taken from the call site, so a null argument still gets a type to match
        /// against.
        /// </summary>
        public static IParametersProvider Create<TParameter>(TParameter parameter) =>
            new ParametersProvider<TParameter>(parameter);

        /// <summary>
        /// Two arguments; if both type arguments are equal, the first argument is the one ever
        /// returned.
        /// </summary>
        public static IParametersProvider Create<TParameter1, TParameter2>(TParameter1 parameter1, TParameter2 parameter2)
            => new ParametersProvider<TParameter1, TParameter2>(parameter1, parameter2);

        public static IParametersProvider Create<TParameter1, TParameter2, TParameter3>(
            TParameter1 parameter1,
            TParameter2 parameter2,
            TParameter3 parameter3) =>
            new ParametersProvider<TParameter1, TParameter2, TParameter3>(parameter1, parameter2, parameter3);

        /// <summary>
        /// From four arguments on, values are boxed into holders in argument order, so again the
        /// earliest argument wins when two share a type.
        /// </summary>
        public static IParametersProvider Create<TParameter1, TParameter2, TParameter3, TParameter4>(
            TParameter1 parameter1,
            TParameter2 parameter2,
            TParameter3 parameter3,
            TParameter4 parameter4) =>
            new ArrayParametersProvider(
                new BoxedParameterHolder(typeof(TParameter1), parameter1),
                new BoxedParameterHolder(typeof(TParameter2), parameter2),
                new BoxedParameterHolder(typeof(TParameter3), parameter3),
                new BoxedParameterHolder(typeof(TParameter4), parameter4));

        public static IParametersProvider Create<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5>(
            TParameter1 parameter1,
            TParameter2 parameter2,
            TParameter3 parameter3,
            TParameter4 parameter4,
            TParameter5 parameter5) =>
            new ArrayParametersProvider(
                new BoxedParameterHolder(typeof(TParameter1), parameter1),
                new BoxedParameterHolder(typeof(TParameter2), parameter2),
                new BoxedParameterHolder(typeof(TParameter3), parameter3),
                new BoxedParameterHolder(typeof(TParameter4), parameter4),
                new BoxedParameterHolder(typeof(TParameter5), parameter5));

        public static IParametersProvider Create<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6>(
            TParameter1 parameter1,
            TParameter2 parameter2,
            TParameter3 parameter3,
            TParameter4 parameter4,
            TParameter5 parameter5,
            TParameter6 parameter6) =>
            new ArrayParametersProvider(
                new BoxedParameterHolder(typeof(TParameter1), parameter1),
                new BoxedParameterHolder(typeof(TParameter2), parameter2),
                new BoxedParameterHolder(typeof(TParameter3), parameter3),
                new BoxedParameterHolder(typeof(TParameter4), parameter4),
                new BoxedParameterHolder(typeof(TParameter5), parameter5),
                new BoxedParameterHolder(typeof(TParameter6), parameter6));

        /// <summary>
        /// Seven arguments is the largest typed overload, matching the seven-parameter Func
        /// factory.
        /// </summary>
        public static IParametersProvider Create<TParameter1, TParameter2, TParameter3, TParameter4, TParameter5, TParameter6, TParameter7>(
            TParameter1 parameter1,
            TParameter2 parameter2,
            TParameter3 parameter3,
            TParameter4 parameter4,
            TParameter5 parameter5,
            TParameter6 parameter6,
            TParameter7 parameter7) =>
            new ArrayParametersProvider(
                new BoxedParameterHolder(typeof(TParameter1), parameter1),
                new BoxedParameterHolder(typeof(TParameter2), parameter2),
                new BoxedParameterHolder(typeof(TParameter3), parameter3),
                new BoxedParameterHolder(typeof(TParameter4), parameter4),
                new BoxedParameterHolder(typeof(TParameter5), parameter5),
                new BoxedParameterHolder(typeof(TParameter6), parameter6),
                new BoxedParameterHolder(typeof(TParameter7), parameter7));

        /// <summary>
        /// Each Parameter supplies its own ParameterType and Value; an empty array gives a provider
        /// that matches nothing.
        /// </summary>
        public static IParametersProvider Create(params Parameter[] parameters)
        {
            return new ArrayParametersProvider(
                parameters.Select(parameter => new BoxedParameterHolder(parameter.ParameterType, parameter.Value))
                    .ToArray());
        }
    }
}
