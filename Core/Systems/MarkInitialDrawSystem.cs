/*
 * Adds the InitialDraw marker to every card in the hand named by the effect's target id;
 * EndMulliganSystem later removes it from cards still in the player's hand.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
    public class MarkInitialDrawSystem : EffectSystem
    {
        [Inject] public EntityModel EntityModel { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<MarkInitialDrawEffect>(ProcessEffect);
        }

        public void ProcessEffect(MarkInitialDrawEffect effect)
        {
            var handEntity = EntityModel.GetEntityById(effect.TargetId);
            var cardIds = handEntity.GetComponent<Hand>().CardIds;
            foreach (var cardId in cardIds)
            {
                var card = EntityModel.GetEntityById(cardId);
                // AddComponent is used rather than GetOrAdd, so each card is expected to be
                // unmarked when this runs.
                card.AddComponent<InitialDraw>();
            }
        }
    }
}
