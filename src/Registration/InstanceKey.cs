using System;
using Core.Container.Attributes;

namespace Core.Container.Registration
{
    /// <summary>
    /// Identifies one stored instance by reference: every registration gets its own key, and a
    /// service registered under several types shares it.
    /// </summary>
    public class InstanceKey
    {
        public Type Type { get; }
        public InstanceKind InstanceKind { get; }
        public Owned Owned { get; }
        public string FeatureKey { get; }

        public InstanceKey(Type type, InstanceKind instanceKind, Owned owned, string featureKey)
        {
            Type = type;
            InstanceKind = instanceKind;
            Owned = owned;
            FeatureKey = featureKey;
        }
    }
}
