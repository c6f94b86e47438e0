/*
 * Serializes an entity as a dictionary holding one list, built by passing each of its components
 * through the injected ReferenceTypeSerializer. The component list comes from a pool and is handed
 * back to the InstanceManager once every component has been serialized. Only components are
 * written; the entity itself adds no other fields.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;
using BravoNor.Engine;
using BravoNor.Core.Serialization;
using BravoNor.Core.Utilities;
using BravoNor.Engine.Components;
using BravoNor.Engine.Data;
namespace BravoNor.Core.Serialization.Engine
{
    public class EntitySerializer : Serializer
    {
        public const string COMPONENTS_KEY = "components";
        [Inject]
        public ReferenceTypeSerializer ReferenceTypeSerializer { private get; set; }
        [Inject]
        public InstanceManager InstanceManager { private get; set; }
        public Dictionary<string, object> Serialize(object obj)
        {
            Entity entity = (Entity)obj;
            return new Dictionary<string, object>
            {
                { COMPONENTS_KEY, SerializeComponents(entity) }
            };
        }
        private List<object> SerializeComponents(Entity entity)
        {
            List<object> serializedComponents = new List<object>();
            PoolableList<Component> components = entity.GetComponents<Component>();
            foreach (Component component in components)
            {
                serializedComponents.Add(ReferenceTypeSerializer.Serialize(component));
            }
            // Handed back only after the loop ends, since the pooled list may be reused once
            // returned and must not be read after this call.
            InstanceManager.Return(components);
            return serializedComponents;
        }
    }
}
