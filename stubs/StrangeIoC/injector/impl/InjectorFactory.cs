// Stands in for StrangeIoC's InjectorFactory: calls the constructor the injector chose.
using System;
using System.Reflection;

namespace strange.extensions.injector.impl
{
    /// <summary>
    /// With no constructor or an abstract type, value types get defaults and others throw.
    /// </summary>
    public class InjectorFactory
    {
        public object Create(Type type, ConstructorInfo constructor, object[] args)
        {
            if (constructor == null || type.IsAbstract)
            {
                if (type.IsValueType)
                {
                    return Activator.CreateInstance(type);
                }
                throw new InvalidOperationException("Cannot make an instance of " + type.FullName + "; bind it To<> a concrete type");
            }
            return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
