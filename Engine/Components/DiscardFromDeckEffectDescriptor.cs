/*
 * Builds a pooled DiscardFromDeckEffect, then fills in its deck and discard pile ids from the
 * owner of the target card.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes moving each target card from its owner's deck to their discard pile.
    /// </summary>
    public class DiscardFromDeckEffectDescriptor : EffectDescriptor
    {
        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            return instances.Acquire<DiscardFromDeckEffect>();
        }

        public override void SetTargetValues(Effect effect, EntityModel model)
        {
            // Goes from the target card to its owner id, then to the owner entity; a card whose
            // owner id is 5 uses the deck and discard pile of entity 5.
            Entity owner = model.GetEntityById(EntityUtils.GetOwnerId(model.GetEntityById(effect.TargetId)));
            DiscardFromDeckEffect discard = (DiscardFromDeckEffect)effect;
            discard.DeckId = PlayerUtils.GetDeckEntityFromPlayer(owner, model).Id;
            discard.DiscardPileId = PlayerUtils.GetDiscardPileEntityFromPlayer(owner, model).Id;
        }
    }
}
