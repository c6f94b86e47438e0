/*
 * Writes an EffectEntitiesDescriptor as a dictionary holding one list, with each entity serialized
 * in turn by the injected serializer; EffectEntitiesDescriptorDeserializer reads the same key.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;

namespace BravoNor.Core.Serialization.Components
{
	public class EffectEntitiesDescriptorSerializer : Serializer
	{
		public const string ENTITIES_KEY = "entities";
		[Inject]
		public Serializer EntitySerializer { private get; set; }

		public Dictionary<string, object> Serialize(object obj)
		{
			return new Dictionary<string, object>
			{
				{ ENTITIES_KEY, SerializeEntities((EffectEntitiesDescriptor)obj) }
			};
		}

		/// <summary>
		/// Public and usable alone: it returns the entity list without the wrapping dictionary.
		/// </summary>
		public List<object> SerializeEntities(EffectEntitiesDescriptor effectEntitiesDescriptor)
		{
			List<object> serializedEntities = new List<object>();
			foreach (Entity entity in effectEntitiesDescriptor.Entities)
			{
				serializedEntities.Add(EntitySerializer.Serialize(entity));
			}
			return serializedEntities;
		}
	}
}
