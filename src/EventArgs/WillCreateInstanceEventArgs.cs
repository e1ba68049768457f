/*
 * Read-only value describing an instance about to be created: its type, optional feature key,
 * instance kind and lifetime scope kind. The constructor takes instanceKind before
 * lifetimeScopeKind, the reverse of how they are assigned.
 */
using System;
using Core.Container.Attributes;
using JetBrains.Annotations;

namespace Core.Container.EventArgs
{
    public struct WillCreateInstanceEventArgs
    {
        public Type Type { get; }
        [CanBeNull]
        public string FeatureKey { get; }
        public LifetimeScopeKind LifetimeScopeKind { get; }
        public InstanceKind InstanceKind { get; }

        public WillCreateInstanceEventArgs(
            Type type,
            [CanBeNull] string featureKey,
            InstanceKind instanceKind,
            LifetimeScopeKind lifetimeScopeKind)
        {
            Type = type;
            FeatureKey = featureKey;
            LifetimeScopeKind = lifetimeScopeKind;
            InstanceKind = instanceKind;
        }
    }
}
