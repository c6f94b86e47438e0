using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using strange.extensions.injector.api;

namespace BravoNor.Engine
{
    /// <summary>
    /// Object pools of one injector (each simulation has its own). Acquired objects come back clean,
    /// because Return lets them reset themselves. When injection is asked for and an injector is bound,
    /// an object is injected the first time it is acquired that way.
    /// </summary>
    public class InstanceManager
    {
        [Inject]
        public IInjector Injector { private get; set; }

        private readonly Dictionary<Type, Stack<object>> Pools = new Dictionary<Type, Stack<object>>();
        private readonly HashSet<object> Pooled = new HashSet<object>(ReferenceEqualityComparer.Instance);
        private readonly ConditionalWeakTable<object, object> Injected = new ConditionalWeakTable<object, object>();
        private static readonly object InjectedMark = new object();

        public T Acquire<T>()
        {
            return (T)Acquire(typeof(T), true);
        }

        public T Acquire<T>(bool inject)
        {
            return (T)Acquire(typeof(T), inject);
        }

        public object Acquire(Type type)
        {
            return Acquire(type, true);
        }

        private object Acquire(Type type, bool inject)
        {
            object instance;
            Stack<object> pool;
            if (Pools.TryGetValue(type, out pool) && pool.Count > 0)
            {
                instance = pool.Pop();
                Pooled.Remove(instance);
            }
            else
            {
                instance = Activator.CreateInstance(type, true);
            }
            if (inject && Injector != null)
            {
                if (!Injected.TryGetValue(instance, out _))
                {
                    Injector.Inject(instance);
                    Injected.AddOrUpdate(instance, InjectedMark);
                }
            }
            return instance;
        }

        /// <summary>
        /// Resets the object (HandleReturnToPool) and keeps it for a later Acquire of its type.
        /// Null and objects already in the pool are ignored.
        /// </summary>
        public void Return(Poolable obj)
        {
            if (obj == null || Pooled.Contains(obj))
            {
                return;
            }
            obj.HandleReturnToPool(this);
            Type type = obj.GetType();
            Stack<object> pool;
            if (!Pools.TryGetValue(type, out pool))
            {
                pool = new Stack<object>();
                Pools[type] = pool;
            }
            pool.Push(obj);
            Pooled.Add(obj);
        }
    }
}
