using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine.Components;

namespace BravoNor.Engine
{
    /// <summary>
    /// The factor an effect's amount is scaled by for one stat: from the Multiplier on the effect's
    /// effect entity, else from the one on its source. Without either, every amount keeps its value.
    /// </summary>
    public class MultiplierCalculator
    {
        [Inject]
        public EntityModel Model { private get; set; }

        public virtual int CalculateMultiplier(Effect effect, MultiplierContext context)
        {
            Multiplier multiplier = Model.GetComponentByEntityId<Multiplier>(effect.EffectEntityId)
                ?? Model.GetComponentByEntityId<Multiplier>(effect.SourceId);
            return multiplier != null ? multiplier.GetFactor(context) : 1;
        }
    }
}
