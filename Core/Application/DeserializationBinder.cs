/*
 * Registers each deserializer type as a singleton, then pulls the instances back out of the binder
 * to fill the map, so the map and any other consumer share the same injected objects. Deserializer
 * is bound to the map before any singleton is resolved, so a deserializer that asks for
 * Deserializer by injection receives this map while it is still being filled.
 */
using BravoNor.Core.Serialization;
using BravoNor.Core.Serialization.Components;
using BravoNor.Core.Serialization.Components.Data;
using BravoNor.Core.Serialization.Engine;
using BravoNor.Core.Serialization.Queries;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Queries;
using strange.extensions.injector.api;

namespace BravoNor.Core.Application
{
    /// <summary>
    /// Binds Deserializer to one MappedDeserializer: entities, queries and the components with a
    /// serialized form of their own go to their deserializers, everything else to
    /// DefaultDeserializer. Needs InstanceManager and EntityModel bound beforehand.
    /// </summary>
    public static class DeserializationBinder
    {
        public static void BindDeserializers(IInjector injector)
        {
            var binder = injector.binder;
            var deserializer = new MappedDeserializer();
            binder.Bind<Deserializer>().ToValue(deserializer);
            // These singleton bindings must exist before the GetInstance calls below, which
            // resolve them.
            binder.Bind<DefaultDeserializer>().ToSingleton();
            // ReferenceTypeDeserializer and SerializedObjectCreator are bound but never put in the
            // map; they reach only the classes that inject them.
            binder.Bind<ReferenceTypeDeserializer>().ToSingleton();
            binder.Bind<SerializedObjectCreator>().ToSingleton();
            binder.Bind<EntityDeserializer>().ToSingleton();
            binder.Bind<CompositeQueryDeserializer>().ToSingleton();
            binder.Bind<EffectEntitiesDescriptorDeserializer>().ToSingleton();
            binder.Bind<EffectValueDescriptorDeserializer>().ToSingleton();
            binder.Bind<ShowTriggeredIconDeserializer>().ToSingleton();
            binder.Bind<SubtypesDeserializer>().ToSingleton();
            binder.Bind<TagsDeserializer>().ToSingleton();
            binder.Bind<ModifiableIntDeserializer>().ToSingleton();
            binder.Bind<ModifiableCounterGroupDeserializer>().ToSingleton();

            deserializer.DefaultDeserializer = binder.GetInstance<DefaultDeserializer>();
            deserializer.MapDeserializer<Entity>(binder.GetInstance<EntityDeserializer>());
            // One CompositeQueryDeserializer instance serves both composite query types.
            var compositeQueryDeserializer = binder.GetInstance<CompositeQueryDeserializer>();
            deserializer.MapDeserializer<CompositeAllQuery>(compositeQueryDeserializer);
            deserializer.MapDeserializer<CompositeAnyQuery>(compositeQueryDeserializer);
            deserializer.MapDeserializer<EffectEntitiesDescriptor>(binder.GetInstance<EffectEntitiesDescriptorDeserializer>());
            deserializer.MapDeserializer<EffectValueDescriptor>(binder.GetInstance<EffectValueDescriptorDeserializer>());
            deserializer.MapDeserializer<ShowTriggeredIcon>(binder.GetInstance<ShowTriggeredIconDeserializer>());
            deserializer.MapDeserializer<Subtypes>(binder.GetInstance<SubtypesDeserializer>());
            deserializer.MapDeserializer<Tags>(binder.GetInstance<TagsDeserializer>());
            deserializer.MapDeserializer<ModifiableInt>(binder.GetInstance<ModifiableIntDeserializer>());
            // Adding a component with its own serialized form needs both a singleton binding above
            // and a mapping here, or it falls through to DefaultDeserializer.
            deserializer.MapDeserializer<ModifiableCounterGroup>(binder.GetInstance<ModifiableCounterGroupDeserializer>());
        }
    }
}
