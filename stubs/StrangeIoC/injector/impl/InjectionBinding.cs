// Stands in for StrangeIoC's InjectionBinding: one binding of a type (and optional name) to a concrete type,
// a singleton or a value.
using System;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    public class InjectionBinding : IInjectionBinding
    {
        private readonly InjectionBinder Binder;

        public InjectionBinding(InjectionBinder binder, Type key)
        {
            Binder = binder;
            Key = key;
            Concrete = key;
        }

        public Type Key { get; private set; }
        public object Name { get; private set; }
        public Type Concrete { get; private set; }
        public bool IsSingleton { get; private set; }
        public bool IsValue { get; private set; }
        public object Value { get; set; }

        private bool IsCrossContext;

        public IInjectionBinding To<T>()
        {
            Concrete = typeof(T);
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            IsSingleton = true;
            return this;
        }

        public IInjectionBinding ToValue(object value)
        {
            IsValue = true;
            Value = value;
            return this;
        }

        public IInjectionBinding ToName(object name)
        {
            Name = name;
            return this;
        }

        public IInjectionBinding CrossContext()
        {
            if (!IsCrossContext)
            {
                IsCrossContext = true;
                Binder.RegisterCrossContext(this);
            }
            return this;
        }
    }
}
