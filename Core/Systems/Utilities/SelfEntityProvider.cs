/*
 * Supplies the context's self entity, looked up in the model by context.SelfId.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Systems.Utilities {
    public class SelfEntityProvider : ContextEntityProvider {
        [Inject]
        public EntityModel Model { private get; set; }
        public Entity GetEntity(EntityQueryContext context) {
            return Model.GetEntityById(context.SelfId);
        }
    }
}
