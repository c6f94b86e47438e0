// Stands in for StrangeIoC's Injector: makes the instance of a binding (the [Construct] constructor, else the
// public one with the fewest parameters, its arguments resolved from binder), stores a singleton before
// injecting it so that property cycles resolve, and fills public [Inject] properties.
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.injector.api;
using strange.extensions.reflector.impl;

namespace strange.extensions.injector.impl
{
    /// <summary>
    /// Instantiate returns a value binding's value, or a singleton's stored value, as it is.
    /// Otherwise Construct resolves each constructor parameter through binder by type alone, with
    /// no binding name. While a binding is being built it sits in Constructing, so a constructor
    /// that needs its own binding again throws rather than recursing; only property injection runs
    /// after a singleton is stored.
    /// </summary>
    public class Injector : IInjector
    {
        private IInjectionBinder Binder;
        private readonly HashSet<IInjectionBinding> Constructing = new HashSet<IInjectionBinding>();

        public Injector()
        {
            reflector = new ReflectionBinder();
            factory = new InjectorFactory();
        }

        /// <summary>When never set, a new CrossContextInjectionBinder pointing back at this injector.</summary>
        public IInjectionBinder binder
        {
            get
            {
                if (Binder == null)
                {
                    Binder = new CrossContextInjectionBinder();
                    Binder.injector = this;
                }
                return Binder;
            }
            set { Binder = value; }
        }

        public ReflectionBinder reflector { get; set; }

        public InjectorFactory factory { get; set; }

        public object Instantiate(IInjectionBinding binding)
        {
            if (binding.IsValue || (binding.IsSingleton && binding.Value != null))
            {
                return binding.Value;
            }

            var instance = Construct(binding);
            if (binding.IsSingleton)
            {
                binding.Value = instance;
            }
            return Inject(instance);
        }

        public object Inject(object target)
        {
            if (target == null)
            {
                return null;
            }

            foreach (var point in reflector.GetInjectionPoints(target.GetType()))
            {
                point.Key.SetValue(target, binder.GetInstance(point.Key.PropertyType, point.Value));
            }
            return target;
        }

        private object Construct(IInjectionBinding binding)
        {
            if (!Constructing.Add(binding))
            {
                throw new InvalidOperationException("Constructor dependency cycle while making " + binding.Concrete.FullName);
            }

            try
            {
                var constructor = reflector.GetConstructor(binding.Concrete);
                var parameters = constructor == null ? new ParameterInfo[0] : constructor.GetParameters();
                var args = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    args[i] = binder.GetInstance(parameters[i].ParameterType, null);
                }
                return factory.Create(binding.Concrete, constructor, args);
            }
            finally
            {
                Constructing.Remove(binding);
            }
        }
    }
}
