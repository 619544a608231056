// Stand-in for the Zenject dependency injection library: the [Inject] attribute, IInitializable,
// and a small container that binds instances by type and fills [Inject] fields with them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute { }

    public interface IInitializable
    {
        void Initialize();
    }

    public class DiContainer
    {
        private readonly Dictionary<Type, object> bindings = new Dictionary<Type, object>();

        public void BindInstance<T>(T instance) => bindings[typeof(T)] = instance;

        public T Resolve<T>() => (T)bindings[typeof(T)];

        /// <summary>Sets every [Inject] field, private ones of base classes too, that has a binding.</summary>
        public void Inject(object target)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.IsDefined(typeof(InjectAttribute)) && bindings.TryGetValue(field.FieldType, out var value))
                        field.SetValue(target, value);
        }
    }
}
