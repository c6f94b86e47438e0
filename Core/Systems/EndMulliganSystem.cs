/*
 * Ends a player's mulligan. It removes the Mulligan component from the player and removes
 * InitialDraw from every card now in that player's hand. It then adds an EndMulliganRecord naming
 * the player. This undoes the InitialDraw markers that MarkInitialDrawSystem puts on hand cards.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class EndMulliganSystem : EffectSystem
    {
        [Inject] public EntityModel EntityModel { private get; set; }
        [Inject] public History History { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<EndMulliganEffect>(ProcessEffect);
        }

        public void ProcessEffect(EndMulliganEffect effect)
        {
            var playerId = effect.PlayerId;
            RemoveMulliganRelatedComponents(playerId);
            RecordPlayerEndedMulligan(playerId);
        }

        private void RemoveMulliganRelatedComponents(int playerId)
        {
            // The player id must resolve to an entity, because the result is used without a null
            // check.
            var player = EntityModel.GetEntityById(playerId);
            player.RemoveComponent<Mulligan>();

            var hand = PlayerUtils.GetHandFromPlayer(player, EntityModel);
            foreach (var cardId in hand.CardIds)
            {
                // Only cards still in the hand are cleared; a card that has left the hand keeps
                // its InitialDraw marker.
                EntityModel.GetEntityById(cardId).RemoveComponent<InitialDraw>();
            }
        }

        private void RecordPlayerEndedMulligan(int playerId)
        {
            var mulliganRecord = History.AddRecord<EndMulliganRecord>();
            mulliganRecord.SetValue<int>(RecordKey.EndingPlayerId, playerId);
        }
    }
}
