/*
 * Passes an effect with no source (-1) and otherwise requires that its source entity still exists
 * in the model.
 */
namespace BravoNor.Core.Systems
{
    using BravoNor.Engine;

    public class EffectSourceValiator
    {
        [Inject]
        public EntityModel Model
        {
            private get;
            set;
        }

        public bool HasValidSourceEntity(Effect effect)
        {
            if (effect.SourceId == -1) 
            {
                return true;
            }

            Entity source = this.Model.GetEntityById(effect.SourceId);

            return source != null;
        }
    }
}
