// Stands in for StrangeIoC's ReflectionBinder: finds (and caches per type) the constructor to call and the
// public [Inject] properties to fill.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace strange.extensions.reflector.impl
{
    public class ReflectionBinder
    {
        private readonly Dictionary<Type, ConstructorInfo> Constructors = new Dictionary<Type, ConstructorInfo>();
        private readonly Dictionary<Type, KeyValuePair<PropertyInfo, object>[]> InjectionPoints =
            new Dictionary<Type, KeyValuePair<PropertyInfo, object>[]>();

        /// <summary>The [Construct] constructor, else the public one with the fewest parameters; null if none.</summary>
        public ConstructorInfo GetConstructor(Type type)
        {
            ConstructorInfo constructor;
            if (!Constructors.TryGetValue(type, out constructor))
            {
                var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(Construct), false))
                              ?? constructors.Where(c => c.IsPublic).OrderBy(c => c.GetParameters().Length).FirstOrDefault();
                Constructors[type] = constructor;
            }
            return constructor;
        }

        /// <summary>Each public instance property with a public setter and [Inject], with the binding name.</summary>
        public KeyValuePair<PropertyInfo, object>[] GetInjectionPoints(Type type)
        {
            KeyValuePair<PropertyInfo, object>[] points;
            if (!InjectionPoints.TryGetValue(type, out points))
            {
                var found = new List<KeyValuePair<PropertyInfo, object>>();
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    var attribute = Attribute.GetCustomAttribute(property, typeof(Inject), true) as Inject;
                    if (attribute != null && property.GetSetMethod() != null)
                    {
                        found.Add(new KeyValuePair<PropertyInfo, object>(property, attribute.Name));
                    }
                }
                points = found.ToArray();
                InjectionPoints[type] = points;
            }
            return points;
        }
    }
}
