/*
 * Creates instances by calling a type's single public constructor, resolving each parameter by its
 * type from the component context. The parameter types are looked up once and cached. Build runs
 * that lookup early, so a type with zero or several public constructors can be rejected before any
 * Create call.
 */
using System;
using System.Linq;
using System.Reflection;
using Core.Container.Build;

namespace Core.Container.Creation
{
    public class ReflectionDependencyFactory : IDependencyFactory, IBuildable
    {
        private readonly Type _type;
        private bool _constructorFound;
        private Type[] _constructorParameters;
        private static readonly Type[] _emptyConstructorParameters = Type.EmptyTypes;

        public ReflectionDependencyFactory(Type type)
        {
            _type = type;
        }

        public void Build() => EnsureConstructorFound();

        public object Create(IComponentContext resolutionContext)
        {
            EnsureConstructorFound();
            // Arguments are resolved in declaration order: a constructor (IA a, IB b) resolves IA,
            // then IB; a parameterless constructor uses the plain Activator overload.
            return _constructorParameters.Length != 0 ?
                Activator.CreateInstance(_type, _constructorParameters.Select(resolutionContext.Resolve).ToArray()) :
                Activator.CreateInstance(_type);
        }

        private void EnsureConstructorFound()
        {
            if (_constructorFound)
            {
                return;
            }

            var constructors = _type.GetConstructors();

            if (constructors.Length != 1)
            {
                throw new InvalidOperationException(
                    $"Type created with {nameof(ReflectionDependencyFactory)} must have exactly one public constructor. " +
                    $"But {_type.Name} has {constructors.Length}. " +
                    "To avoid this error either leave one constructor or register it with factory.");
            }

            var constructorParameters = constructors[0].GetParameters();
            _constructorParameters = constructorParameters.Length != 0 ?
                constructorParameters.Select(info => info.ParameterType).ToArray() :
                _emptyConstructorParameters;

            // Set last, so a lookup that throws is repeated on the next call.
            _constructorFound = true;
        }
    }
}
