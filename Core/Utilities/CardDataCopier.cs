/*
 * Keeps a private entity model of template entities deserialized from card data and copies them
 * into game entity models on request. MapCardData stores a template and returns its id.
 * CreateEntity or PopulateEntity later deep-copies that template into a target entity, then clones
 * each effect entity the template lists, points its SourceId at the target and writes the new ids
 * into the target's EffectEntities. GetInstance builds its own binder to obtain the template model
 * and deserializer, while the parameterless constructor leaves both null.
 */
using System.Collections.Generic;
using BravoNor.Core.Application;
using BravoNor.Core.Serialization;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.impl;

namespace BravoNor.Core.Utilities
{
    public class CardDataCopier
    {
        private readonly EntityModel Model;
        private readonly Deserializer Deserializer;

        public static CardDataCopier GetInstance()
        {
            var binder = CreateBinder();
            var model = binder.GetInstance<EntityModel>();
            var deserialzier = binder.GetInstance<Deserializer>();
            return new CardDataCopier(model, deserialzier);
        }

        /// <summary>
        /// Binds the injector to itself, registers InstanceManager and EntityModel as singletons,
        /// then registers the deserializers. Each GetInstance call builds a fresh binder, so each
        /// copier gets its own template model.
        /// </summary>
        private static InjectionBinder CreateBinder()
        {
            var binder = new InjectionBinder();
            binder.Bind<strange.extensions.injector.api.IInjector>().ToValue(binder.injector);
            binder.Bind<InstanceManager>().ToSingleton();
            binder.Bind<EntityModel>().ToSingleton();
            DeserializationBinder.BindDeserializers(binder.injector);
            return binder;
        }

        [Construct]
        public CardDataCopier()
        {
            Model = null;
            Deserializer = null;
        }

        public CardDataCopier(EntityModel model, Deserializer deserializer)
        {
            Model = model;
            Deserializer = deserializer;
        }

        /// <summary>
        /// Always allocates an entity, even for null entityData, in which case the entity stays
        /// empty. The returned id refers to this copier's Model, not to any game model.
        /// </summary>
        public virtual int MapCardData(Dictionary<string, object> entityData)
        {
            var entity = Model.CreateEntity();
            DeserializeIntoEntity(entityData, entity);
            return entity.Id;
        }

        /// <summary>
        /// Returns null when id has no template; otherwise the new entity is created in the
        /// caller's model.
        /// </summary>
        public virtual Entity CreateEntity(int id, EntityModel model, InstanceManager instances)
        {
            var source = GetBackingEntity(id);
            if (source == null)
            {
                return null;
            }

            var target = model.CreateEntity();
            PopulateEntity(source, target, model, instances);
            return target;
        }

        /// <summary>
        /// Leaves target unchanged when id has no template.
        /// </summary>
        public virtual void PopulateEntity(int id, Entity target, EntityModel model, InstanceManager instances)
        {
            var source = GetBackingEntity(id);
            if (source != null)
            {
                PopulateEntity(source, target, model, instances);
            }
        }

        private void PopulateEntity(Entity source, Entity target, EntityModel model, InstanceManager instances)
        {
            CopyEntity(source, target, instances);
            CopyEffectEntities(source, target, model, instances);
        }

        private void CopyEffectEntities(Entity source, Entity target, EntityModel model, InstanceManager instances)
        {
            var sourceEffectsEntity = source.GetComponent<EffectEntities>();
            if (sourceEffectsEntity != null)
            {
                // Assumes the preceding deep copy already gave target an EffectEntities list as
                // long as the source's, since entries are overwritten by index rather than added.
                var targetEffectsEntity = target.GetComponent<EffectEntities>();
                CopyEffectEntities(sourceEffectsEntity, targetEffectsEntity, target.Id, model, instances);
            }
        }

        private void CopyEffectEntities(EffectEntities source, EffectEntities target, int targetId,
                                        EntityModel targetModel, InstanceManager instances)
        {
            // Source effect ids are resolved in the template Model while their copies are created
            // in targetModel, so the two id spaces never mix.
            for (var i = 0; i < source.EntityIds.Count; i++)
            {
                var sourceEntityId = source.EntityIds[i];
                var sourceEntity = Model.GetEntityById(sourceEntityId);
                var targetEntity = targetModel.CreateEntity();
                CopyEntity(sourceEntity, targetEntity, instances);
                // Each copied effect entity is expected to carry an EffectEntity component; its
                // SourceId is rewritten to the new owner instead of the template.
                var effectEntity = targetEntity.GetComponent<EffectEntity>();
                effectEntity.SourceId = targetId;
                target.EntityIds[i] = targetEntity.Id;
            }
        }

        /// <summary>
        /// The target's id is saved and restored around DeepCopyFrom so the copy keeps its own id
        /// whatever the template brings over.
        /// </summary>
        private static void CopyEntity(Entity source, Entity target, InstanceManager instances)
        {
            var targetId = target.Id;
            target.DeepCopyFrom(source, instances);
            target.Id = targetId;
        }

        private void DeserializeIntoEntity(Dictionary<string, object> entityData, Entity entity)
        {
            if (entityData != null)
            {
                Deserializer.Deserialize(entity, entityData);
            }
        }

        /// <summary>
        /// Looks only in the template model, so ids from a game model will not resolve here.
        /// </summary>
        public Entity GetBackingEntity(int id)
        {
            return Model.GetEntityById(id);
        }
    }
}
