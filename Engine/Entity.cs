using System;
using System.Collections.Generic;
using BravoNor.Engine.Components;
using ProtoBuf;

namespace BravoNor.Engine
{
    /// <summary>
    /// An id with an ordered set of components, at most one per exact type. Components are
    /// acquired from and returned to the entity's InstanceManager.
    /// </summary>
    public class Entity : Poolable, DeepCopyable
    {
        public int Id { get; set; }

        private readonly List<Component> Components = new List<Component>();
        private readonly Dictionary<Type, Component> ComponentsByType = new Dictionary<Type, Component>();
        private InstanceManager Instances;

        public Entity()
        {
            Id = -1;
        }

        public void SetInstanceManager(InstanceManager instanceManager)
        {
            Instances = instanceManager;
        }

        /// <summary>
        /// The component of exactly type T, or null.
        /// </summary>
        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component component;
            if (type != null && ComponentsByType.TryGetValue(type, out component))
            {
                return component;
            }
            return null;
        }

        public bool HasComponent<T>()
        {
            return ComponentsByType.ContainsKey(typeof(T));
        }

        public bool HasComponent(Type type)
        {
            return type != null && ComponentsByType.ContainsKey(type);
        }

        /// <summary>
        /// Adds a new component of type T; throws when the entity already has one.
        /// </summary>
        public T AddComponent<T>()
        {
            return (T)(object)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a new component of the type; a null type adds nothing and gives null.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (type == null)
            {
                return null;
            }
            if (ComponentsByType.ContainsKey(type))
            {
                throw new InvalidOperationException("Entity " + Id + " already has a " + type.Name);
            }
            Component component = (Component)(Instances != null ? Instances.Acquire(type) : Activator.CreateInstance(type, true));
            Attach(component);
            return component;
        }

        public T GetOrAddComponent<T>()
        {
            return (T)(object)GetOrAddComponent(typeof(T));
        }

        public Component GetOrAddComponent(Type type)
        {
            return GetComponent(type) ?? AddComponent(type);
        }

        /// <summary>
        /// Removes the component of exactly type T and returns it to the pool; nothing happens when absent.
        /// </summary>
        public void RemoveComponent<T>()
        {
            RemoveComponent(typeof(T));
        }

        public void RemoveComponent(Type type)
        {
            Component component = GetComponent(type);
            if (component == null)
            {
                return;
            }
            ComponentsByType.Remove(type);
            Components.Remove(component);
            if (Instances != null)
            {
                Instances.Return(component);
            }
        }

        /// <summary>
        /// A pooled snapshot of every component assignable to T, in the order they were added; the caller returns it.
        /// </summary>
        public PoolableList<Component> GetComponents<T>()
        {
            PoolableList<Component> result = Instances != null
                ? Instances.Acquire<PoolableList<Component>>(false)
                : new PoolableList<Component>();
            foreach (Component component in Components)
            {
                if (component is T)
                {
                    result.Add(component);
                }
            }
            return result;
        }

        /// <summary>
        /// The first component assignable to T, or null.
        /// </summary>
        public T GetAssignableComponent<T>()
        {
            foreach (Component component in Components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        /// <summary>
        /// An ability that is present but inactive counts as absent.
        /// </summary>
        public bool HasGrantableAbility<T>() where T : GrantableAbility
        {
            T ability = GetComponent<T>();
            return ability != null && ability.IsActive();
        }

        /// <summary>
        /// Replaces the components with deep copies of the source's (acquired from instances) and takes its Id.
        /// </summary>
        public void DeepCopyFrom(object source, InstanceManager instances)
        {
            Entity other = (Entity)source;
            if (ReferenceEquals(other, this))
            {
                return;
            }
            if (Instances == null)
            {
                Instances = instances;
            }
            ReturnComponents(Instances);
            Id = other.Id;
            foreach (Component component in other.Components)
            {
                Component copy = (Component)(instances != null ? instances.Acquire(component.GetType()) : Activator.CreateInstance(component.GetType(), true));
                copy.DeepCopyFrom(component, instances);
                Attach(copy);
            }
        }

        /// <summary>
        /// Returns every component to the pool; the Id is kept.
        /// </summary>
        public void HandleReturnToPool(InstanceManager instanceManager)
        {
            ReturnComponents(instanceManager);
        }

        public override string ToString()
        {
            return "Entity " + Id;
        }

        /// <summary>
        /// After deserialization has filled the component list, indexes it by type.
        /// </summary>
        [ProtoAfterDeserialization]
        private void IndexComponents()
        {
            foreach (Component component in Components)
            {
                ComponentsByType[component.GetType()] = component;
            }
        }

        private void Attach(Component component)
        {
            Components.Add(component);
            ComponentsByType[component.GetType()] = component;
        }

        private void ReturnComponents(InstanceManager instanceManager)
        {
            if (instanceManager != null)
            {
                foreach (Component component in Components)
                {
                    instanceManager.Return(component);
                }
            }
            Components.Clear();
            ComponentsByType.Clear();
        }
    }
}
