/*
 * Answers requests for one-dimensional array types by creating an ArrayServiceSource closed over
 * the element type; every other type is declined with a null source.
 */
using System;

namespace Core.Container.Registration.ServiceSource.Dynamic.Array
{
    public class ArrayDynamicRegistrationSource : IDynamicRegistrationSource
    {
        public bool TryFindServiceSource(
            ResolutionContext.IDynamicRegistrationSearchContext searchContext,
            Type serviceType,
            out IServiceSource serviceSource)
        {
            // A multi-dimensional int[,] has rank 2 and is declined; a jagged int[][] has rank 1
            // and is served with element type int[].
            if (!serviceType.IsArray || serviceType.GetArrayRank() != 1)
            {
                serviceSource = null;
                return false;
            }

            var elementType = serviceType.GetElementType();
            // The closed source type is built by reflection because the element type is known only
            // at run time.
            var arraySourceType = _arrayServiceSourceGenericDefinition.MakeGenericType(elementType);
            serviceSource = (IServiceSource)Activator.CreateInstance(arraySourceType);
            return true;
        }

        private static readonly Type _arrayServiceSourceGenericDefinition =
            typeof(ArrayServiceSource<>);
    }
}
