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
        public InstanceManager Instances { get; set; }

        private readonly List<Entity> entities = new List<Entity>();
        private readonly Dictionary<int, Entity> entitiesById = new Dictionary<int, Entity>();
        private int nextId = FirstId;
        private int lastEffectGroupId = -1;

        private const int FirstId = 1;

        public Entity CreateEntity()
        {
            Entity entity = Instances != null ? Instances.Acquire<Entity>(false) : new Entity();
            entity.Id = nextId++;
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
            return entitiesById.TryGetValue(id, out entity) ? entity : null;
        }

        /// <summary>
        /// A new id for a group of effects, never handed out before in this game (copies and deserialized
        /// models go on from the same number).
        /// </summary>
        public int NextEffectGroupId()
        {
            return ++lastEffectGroupId;
        }

        public bool EntityExists(int id)
        {
            return entitiesById.ContainsKey(id);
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
            if (entity == null || !entitiesById.TryGetValue(entity.Id, out registered))
            {
                return;
            }
            entitiesById.Remove(entity.Id);
            entities.Remove(registered);
        }

        /// <summary>
        /// A snapshot of all entities in id order.
        /// </summary>
        public IEnumerable<Entity> GetAllEntities()
        {
            return entities.ToArray();
        }

        /// <summary>
        /// The live list of all entities in id order, for readers that do not change the model while they go through it.
        /// </summary>
        internal IReadOnlyList<Entity> Entities
        {
            get { return entities; }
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
                foreach (Entity entity in entities)
                {
                    Instances.Return(entity);
                }
            }
            entities.Clear();
            entitiesById.Clear();
            nextId = FirstId;
            lastEffectGroupId = -1;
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
            foreach (Entity sourceEntity in other.entities)
            {
                Entity entity = target != null ? target.Acquire<Entity>(false) : new Entity();
                entity.SetInstanceManager(target);
                entity.DeepCopyFrom(sourceEntity, instances);
                Register(entity);
            }
            nextId = other.nextId;
            lastEffectGroupId = other.lastEffectGroupId;
        }

        /// <summary>
        /// After deserialization has filled the entity list, indexes it by id.
        /// </summary>
        [ProtoAfterDeserialization]
        private void IndexEntities()
        {
            foreach (Entity entity in entities)
            {
                entitiesById[entity.Id] = entity;
            }
        }

        private void Register(Entity entity)
        {
            entitiesById[entity.Id] = entity;
            int index = entities.Count;
            while (index > 0 && entities[index - 1].Id > entity.Id)
            {
                index--;
            }
            entities.Insert(index, entity);
        }
    }
}
