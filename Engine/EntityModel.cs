using System.Collections.Generic;
using ProtoBuf;

namespace BravoNor.Engine
{
    /// <summary>
    /// All entities of one game, by id. Ids start at 1, only grow and are never reused; entities
    /// are kept and enumerated in id order.
    /// </summary>
    public class EntityModel : DeepCopyable
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        private readonly List<Entity> BackingEntities = new List<Entity>();
        private readonly Dictionary<int, Entity> EntitiesById = new Dictionary<int, Entity>();
        private int NextId = FirstId;
        private int LastEffectGroupId = -1;

        private const int FirstId = 1;

        public Entity CreateEntity()
        {
            Entity entity = Instances != null ? Instances.Acquire<Entity>(false) : new Entity();
            entity.Id = NextId++;
            entity.SetInstanceManager(Instances);
            Register(entity);
            return entity;
        }

        /// <summary>
        /// The entity with the id, or null (also for -1).
        /// </summary>
        public Entity GetEntityById(int id)
        {
            Entity entity;
            return EntitiesById.TryGetValue(id, out entity) ? entity : null;
        }

        /// <summary>
        /// A new id for a group of effects, never handed out before in this game (copies and deserialized
        /// models go on from the same number).
        /// </summary>
        public int NextEffectGroupId()
        {
            return ++LastEffectGroupId;
        }

        public bool EntityExists(int id)
        {
            return EntitiesById.ContainsKey(id);
        }

        public T GetComponentByEntityId<T>(int id)
        {
            Entity entity = GetEntityById(id);
            return entity == null ? default(T) : entity.GetComponent<T>();
        }

        /// <summary>
        /// Unregisters the entity by its id; returning it to the pool is the caller's job.
        /// </summary>
        public void RemoveEntity(Entity entity)
        {
            Entity registered;
            if (entity == null || !EntitiesById.TryGetValue(entity.Id, out registered))
            {
                return;
            }
            EntitiesById.Remove(entity.Id);
            BackingEntities.Remove(registered);
        }

        /// <summary>
        /// A snapshot of all entities in id order.
        /// </summary>
        public IEnumerable<Entity> GetAllEntities()
        {
            return BackingEntities.ToArray();
        }

        /// <summary>
        /// The live list of all entities in id order, for readers that do not change the model while they go through it.
        /// </summary>
        internal IReadOnlyList<Entity> Entities
        {
            get { return BackingEntities; }
        }

        /// <summary>
        /// Removes every entity (returning them to the pool) and restarts the ids; also before a model is
        /// deserialized into this one.
        /// </summary>
        [ProtoBeforeDeserialization]
        public void Reset()
        {
            if (Instances != null)
            {
                foreach (Entity entity in BackingEntities)
                {
                    Instances.Return(entity);
                }
            }
            BackingEntities.Clear();
            EntitiesById.Clear();
            NextId = FirstId;
            LastEffectGroupId = -1;
        }

        /// <summary>
        /// Makes this model a deep copy of the source: same entities with the same ids, same next ids.
        /// </summary>
        public void DeepCopyFrom(object source, InstanceManager instances)
        {
            EntityModel other = (EntityModel)source;
            if (ReferenceEquals(other, this))
            {
                return;
            }
            Reset();
            InstanceManager target = instances ?? Instances;
            foreach (Entity sourceEntity in other.BackingEntities)
            {
                Entity entity = target != null ? target.Acquire<Entity>(false) : new Entity();
                entity.SetInstanceManager(target);
                entity.DeepCopyFrom(sourceEntity, instances);
                Register(entity);
            }
            NextId = other.NextId;
            LastEffectGroupId = other.LastEffectGroupId;
        }

        /// <summary>
        /// After deserialization has filled the entity list, indexes it by id.
        /// </summary>
        [ProtoAfterDeserialization]
        private void IndexEntities()
        {
            foreach (Entity entity in BackingEntities)
            {
                EntitiesById[entity.Id] = entity;
            }
        }

        private void Register(Entity entity)
        {
            EntitiesById[entity.Id] = entity;
            int index = BackingEntities.Count;
            while (index > 0 && BackingEntities[index - 1].Id > entity.Id)
            {
                index--;
            }
            BackingEntities.Insert(index, entity);
        }
    }
}
