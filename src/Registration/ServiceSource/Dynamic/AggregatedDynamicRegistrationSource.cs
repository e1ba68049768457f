/*
 * Combines several dynamic sources into one by asking each in turn. The search stops at the first
 * source that answers, and a type no source answers gives a miss.
 */
using System;
using System.Collections.Generic;

namespace Core.Container.Registration.ServiceSource.Dynamic
{
    /// <summary>
    /// The first source in list order that finds one wins.
    /// </summary>
    public class AggregatedDynamicRegistrationSource : IDynamicRegistrationSource
    {
        private readonly IList<IDynamicRegistrationSource> _dynamicRegistrationSources;

        public AggregatedDynamicRegistrationSource(IList<IDynamicRegistrationSource> dynamicRegistrationSources)
        {
            // The list is kept by reference, not copied, so sources added to it later are also
            // asked.
            _dynamicRegistrationSources = dynamicRegistrationSources;
        }

        public bool TryFindServiceSource(
            ResolutionContext.IDynamicRegistrationSearchContext searchContext,
            Type serviceType,
            out IServiceSource serviceSource)
        {
            // For example, with sources A and then B that can both serve a type, A's source is
            // returned and B is never asked.
            foreach (var dynamicRegistrationSource in _dynamicRegistrationSources)
            {
                if (dynamicRegistrationSource.TryFindServiceSource(searchContext, serviceType, out serviceSource))
                {
                    return true;
                }
            }

            // On a miss the out value is set to null, and false tells the caller to look
            // elsewhere.
            serviceSource = null;
            return false;
        }
    }
}
