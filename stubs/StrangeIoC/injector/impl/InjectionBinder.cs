// Stands in for StrangeIoC's InjectionBinder: the bindings of one injector. `new InjectionBinder()` is usable on
// its own: it makes its own Injector (binder.injector) and binds IInjectionBinder to itself.
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    public class InjectionBinder : IInjectionBinder
    {
        private readonly Dictionary<Type, List<IInjectionBinding>> Bindings = new Dictionary<Type, List<IInjectionBinding>>();

        public InjectionBinder()
        {
            injector = new Injector { binder = this };
            Bind<IInjectionBinder>().ToValue(this);
        }

        public IInjector injector { get; set; }

        public IInjectionBinding Bind<T>()
        {
            var binding = new InjectionBinding(this, typeof(T));
            Add(binding);
            return binding;
        }

        public IInjectionBinding GetBinding<T>()
        {
            return GetBinding(typeof(T), null);
        }

        /// <summary>The latest binding of the type with this name (null for unnamed), or null.</summary>
        public virtual IInjectionBinding GetBinding(Type type, object name)
        {
            List<IInjectionBinding> bindings;
            if (Bindings.TryGetValue(type, out bindings))
            {
                for (int i = bindings.Count - 1; i >= 0; i--)
                {
                    if (Equals(bindings[i].Name, name))
                    {
                        return bindings[i];
                    }
                }
            }
            return null;
        }

        public T GetInstance<T>()
        {
            return (T) GetInstance(typeof(T), null);
        }

        public T GetInstance<T>(object name)
        {
            return (T) GetInstance(typeof(T), name);
        }

        public object GetInstance(Type type, object name)
        {
            var binding = GetBinding(type, name);
            if (binding == null)
            {
                // An unbound type throws InvalidOperationException in this stub, whereas
                // StrangeIoC throws its own InjectionException.
                throw new InvalidOperationException("No binding for " + type.FullName + (name == null ? "" : " named " + name));
            }
            return injector.Instantiate(binding);
        }

        internal void Add(IInjectionBinding binding)
        {
            List<IInjectionBinding> bindings;
            if (!Bindings.TryGetValue(binding.Key, out bindings))
            {
                bindings = new List<IInjectionBinding>();
                Bindings[binding.Key] = bindings;
            }
            bindings.Add(binding);
        }

        internal virtual void RegisterCrossContext(InjectionBinding binding)
        {
        }
    }
}
