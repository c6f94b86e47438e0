/*
 * Tears down an entity together with the effect entities it lists, removing each from the entity
 * model and returning each to the instance manager.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Systems.Utilities {
    public class EntityDestroyer {
        [Inject]
        public InstanceManager Instances { private get; set; }
        [Inject]
        public EntityModel Model { private get; set; }

        public virtual void DestroyEntity(Entity entity) {
            // Effect entities go first, while the owner's EffectEntities component can still be
            // read; after the owner is returned, that list is no longer reached.
            DestroyEffectEntities(entity);

            Model.RemoveEntity(entity);
            Instances.Return(entity);
        }

        public void DestroyEffectEntities(Entity entity) {
            EffectEntities effectEntities = entity.GetComponent<EffectEntities>();
            // An entity with no EffectEntities component has nothing extra to destroy.
            if(effectEntities != null) {
                foreach(int effectEntityId in effectEntities.EntityIds) {
                    var effectEntity = Model.GetEntityById(effectEntityId);
                    Instances.Return(effectEntity);
                    Model.RemoveEntity(effectEntity);
                }
            }
        }
    }
}
