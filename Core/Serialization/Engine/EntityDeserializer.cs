/*
 * Rebuilds an entity's components from the serialized "components" list. Each list entry is a
 * $type/$data envelope: the component is added to the entity by type and then filled from its
 * $data. An EffectEntitiesDescriptor component is then turned into links. Its listed entities are
 * recorded in the entity's EffectEntities component, each of them gets an EffectEntity pointing
 * back at the source, and the descriptor is removed.
 */
using BravoNor.Core.Serialization;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using System.Collections.Generic;

namespace BravoNor.Core.Serialization.Engine
{
	public class EntityDeserializer : Deserializer
    {
        [Inject]
        public ReferenceTypeDeserializer ReferenceTypeDeserializer { private get; set; }

        public void Deserialize(object objectToPopulate, Dictionary<string, object> properties)
        {
            var entity = (Entity)objectToPopulate;
            // The explicit cast in foreach throws if any list entry is not a Dictionary<string,
            // object>.
            foreach(Dictionary<string, object> serializedComponent in GetSerializedComponents(properties))
            {
                DeserializeComponent(serializedComponent, entity);
            }
        }

        private IEnumerable<object> GetSerializedComponents(IDictionary<string, object> properties)
        {
            return SerializedListGetter.GetSerializedList(properties, "components");
        }

        private void DeserializeComponent(IDictionary<string, object> serializedComponent, Entity entity)
        {
            var componentType = SerializedTypeGetter.GetTypeFromSerializedState(serializedComponent);
            // The component is added before it is filled, so the entity holds the instance from
            // the start.
            var componentInstance = entity.AddComponent(componentType);
            ReferenceTypeDeserializer.Deserialize(componentInstance, serializedComponent);
            if(typeof(EffectEntitiesDescriptor) == componentType)
            {
                TransformToEffectEntities((EffectEntitiesDescriptor)componentInstance, entity);
            }
        }

        private void TransformToEffectEntities(EffectEntitiesDescriptor descriptor, Entity entity)
        {
            // An EffectEntities component already on the entity is reused and the new ids are
            // appended to it.
            var effectEntities = entity.GetComponent<EffectEntities>() ?? entity.AddComponent<EffectEntities>();
            foreach(var effectEntity in descriptor.Entities)
            {
                SetupReciprocalRelationship(entity.Id, effectEntities, effectEntity);
            }
            // The list is cleared and the descriptor removed only after every link has been made.
            descriptor.Entities.Clear();
            entity.RemoveComponent<EffectEntitiesDescriptor>();
        }

        private static void SetupReciprocalRelationship(int entityId, EffectEntities effectEntities, Entity effectEntity)
        {
            effectEntities.EntityIds.Add(effectEntity.Id);
            effectEntity.AddComponent<EffectEntity>().SourceId = entityId;
        }
    }
}
