/*
 * Builds the effect that moves a superpower card to the discard pile, then fills in, per target,
 * the pool and pile ids it uses.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes moving each target card from its owner's superpower pool to their discard pile.
    /// </summary>
    public class DiscardSuperpowerCardEffectDescriptor : EffectDescriptor
    {
        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            // No values are set here; the pile ids depend on the target and are filled later.
            return instances.Acquire<DiscardSuperpowerCardEffect>();
        }

        public override void SetTargetValues(Effect effect, EntityModel model)
        {
            // Goes from the target card to its owner's id, then to the owner entity whose pools
            // are looked up.
            Entity owner = model.GetEntityById(EntityUtils.GetOwnerId(model.GetEntityById(effect.TargetId)));
            DiscardSuperpowerCardEffect discard = (DiscardSuperpowerCardEffect)effect;
            discard.SuperpowerPoolId = PlayerUtils.GetSuperpowerPoolEntityFromPlayer(owner, model).Id;
            discard.DiscardPileId = PlayerUtils.GetDiscardPileEntityFromPlayer(owner, model).Id;
        }
    }
}
