/*
 * Handles PlayCardEffect for fighter cards whose selected targets are all lanes. The card leaves
 * its hand and is placed in every selected lane at the requested order. It may then be turned face
 * down, and a PlayCardToLanesRecord is written last so it carries the lane order and the face-down
 * result. Effects for other card types or targets are left untouched; PlayOneTimeEffectSystem also
 * registers for PlayCardEffect and filters on its own card type.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class PlayFighterToLanesSystem : EffectSystem
    {
        [Inject] public HandModifier HandModifier { private get; set; }
        [Inject] public LaneModifier LaneModifier { private get; set; }
        [Inject] public EntityModel Model { private get; set; }
        [Inject] public History History { private get; set; }
        [Inject] public CardTypeUtils CardTypeUtils { private get; set; }
        [Inject] public PlayCardHelper PlayCardHelper { private get; set; }
        
        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<PlayCardEffect>(ProcessEffect);
        }

        public void ProcessEffect(PlayCardEffect effect)
        {
            if (CardTypeUtils.IsFighterCard(effect.TargetId) && IsPlayingToLane(effect))
            {
                PlayFighterCardFromPlayEffect(effect);
            }
        }

        private bool IsPlayingToLane(PlayCardEffect playEffect)
        {
            // Any selected target without a Lane component rejects the play. An empty selection
            // passes, because the loop never runs.
            foreach (var targetId in playEffect.SelectedTargetIds)
            {
                var entity = Model.GetEntityById(targetId);
                
                if (!entity.HasComponent<Lane>())
                {
                    return false;
                }
            }
            
            return true;
        }

        private void PlayFighterCardFromPlayEffect(PlayCardEffect playEffect)
        {
            var card = Model.GetEntityById(playEffect.TargetId);

            // The containing hand is found before RemoveCard, while the card is still in it, and
            // its id is later stored on the record.
            var containingHandId = HandUtils.GetContainingHandId(card);
            var hand = Model.GetEntityById(containingHandId);
            HandModifier.RemoveCard(hand, card);

            var orderInLane = AddFighterToTargets(playEffect, card);

            var isFaceDown = PlayCardHelper.TryToMakeCardFaceDown(card);
            
            var playRecord = History.AddRecord<PlayCardToLanesRecord>();
            playRecord.CardId = card.Id;
            playRecord.HandId = hand.Id;
            playRecord.OrderInLane = orderInLane;
            playRecord.IsFaceDown = isFaceDown;
            playRecord.LaneIds.AddRange(playEffect.SelectedTargetIds);
        }

        private int AddFighterToTargets(PlayCardEffect playEffect, Entity card)
        {
            // The method returns -1 when no lanes are selected. With several lanes, each call
            // overwrites the value, so only the last lane's order reaches the record.
            var lastOrderInLane = -1;
            
            foreach(var targetId in playEffect.SelectedTargetIds)
            {
                lastOrderInLane = PlayFighterInLane(playEffect, targetId, card);
            }

            return lastOrderInLane;
        }

        private int PlayFighterInLane(PlayCardEffect playEffect, int laneId, Entity card)
        {
            // Every lane gets the same requested OrderInTargetLocation, and the value kept is
            // whatever PlayCardInLane returns.
            var placementData = new LanePlacementData
            {
                LaneId = laneId,
                CardId = card.Id,
                PlayerId = playEffect.PlayerId,
                OrderInLane = playEffect.OrderInTargetLocation
            };
            
            return LaneModifier.PlayCardInLane(placementData);
        }
    }
}
