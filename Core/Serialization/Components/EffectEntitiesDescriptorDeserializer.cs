/*
 * Refills an EffectEntitiesDescriptor from its serialized entity list. Each entry gets a fresh
 * entity from the injected EntityModel, which the injected general Deserializer then populates,
 * and the entity is appended to the descriptor.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;

namespace BravoNor.Core.Serialization.Components
{
	public class EffectEntitiesDescriptorDeserializer : Deserializer
	{
		[Inject]
		public EntityModel Model { private get; set; }
		[Inject]
		public Deserializer Deserializer { private get; set; }

		public void Deserialize(object objectToPopulate, Dictionary<string, object> properties)
		{
			EffectEntitiesDescriptor effectEntitiesDescriptor = (EffectEntitiesDescriptor)objectToPopulate;
			// The foreach casts each list item to a dictionary, so an item of any other type
			// throws InvalidCastException.
			foreach (Dictionary<string, object> serializedEntity in GetSerializedEntityList(properties))
			{
				effectEntitiesDescriptor.Entities.Add(DeserializeEntity(serializedEntity));
			}
		}

		private static IEnumerable<object> GetSerializedEntityList(Dictionary<string, object> properties)
		{
			return SerializedListGetter.GetSerializedList(properties, EffectEntitiesDescriptorSerializer.ENTITIES_KEY);
		}

		private Entity DeserializeEntity(Dictionary<string, object> serializedEntity)
		{
			Entity deserializedEntity = Model.CreateEntity();
			Deserializer.Deserialize(deserializedEntity, serializedEntity);
			return deserializedEntity;
		}
	}
}
