/*
 * Plays Burst cards. For a PlayCardEffect on a Burst, the selected targets are first copied as
 * PrimaryTargets onto the card's on-play targeted effect entities. The card is then removed from
 * its hand and moved into the one-time effect zone. Finally, a PlayOneTimeEffectRecord lists the
 * card, the hand and the targets. Effects for any other card type return at once.
 */
using System.Collections.Generic;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class PlayOneTimeEffectSystem : EffectSystem
    {
        [Inject] public HandModifier HandModifier { private get; set; }
        [Inject] public EntityModel EntityModel { private get; set; }
        [Inject] public History History { private get; set; }
        [Inject] public OneTimeEffectZoneModifier OneTimeEffectZoneModifier { private get; set; }
        [Inject] public PlayableLocationEntityFinder PlayableLocationEntityFinder { private get; set; }
        [Inject] public EffectEntityUtils EffectEntityUtils { private get; set; }
        [Inject] public CardTypeUtils CardTypeUtils { private get; set; }
        
        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<PlayCardEffect>(ProcessEffect);
        }

        public void ProcessEffect(PlayCardEffect effect)
        {
            if (!CardTypeUtils.IsType<Burst>(effect.TargetId))
            {
                return;
            }

            SetupTargetsComponents(effect);

            PlayOneTimeEffect(effect);
        }

        private void PlayOneTimeEffect(PlayCardEffect playEffect)
        {
            var card = EntityModel.GetEntityById(playEffect.TargetId);

            // The hand is looked up before RemoveCard, while the card is still in it, and its id
            // goes into the record.
            var containingHandId = HandUtils.GetContainingHandId(card);
            var hand = EntityModel.GetEntityById(containingHandId);
            HandModifier.RemoveCard(hand, card);

            var oneTimeEffectZone = PlayableLocationEntityFinder.FindOneTimeEffectZoneEntity();
            OneTimeEffectZoneModifier.AddCardToOneTimeEffectZone(card.Id, oneTimeEffectZone.Id);

            EmitPlayOneTimeEffectRecord(card.Id, hand.Id, playEffect.SelectedTargetIds);
        }

        private void SetupTargetsComponents(PlayCardEffect playEffect)
        {
            // A card with no EffectEntities component skips target setup but is still played.
            var cardEffectEntities = EntityModel.GetEntityById(playEffect.TargetId).GetComponent<EffectEntities>();

            if (cardEffectEntities == null)
            {
                return;
            }

            foreach (var effectEntityId in cardEffectEntities.EntityIds)
            {
                // Only effect entities that EffectEntityUtils reports as on-play targeted receive
                // the targets; the others are not touched.
                if (!EffectEntityUtils.IsOnPlayTargetedEffect(effectEntityId))
                {
                    continue;
                }
                
                // Each qualifying effect entity gets a new PrimaryTargets component filled with
                // the whole selection; e.g. two qualifying entities and targets [7, 9] give both
                // entities the targets 7 and 9.
                var targets = EntityModel.GetEntityById(effectEntityId).AddComponent<PrimaryTargets>();
                targets.AddTargets(playEffect.SelectedTargetIds);
            }
        }

        private void EmitPlayOneTimeEffectRecord(int cardId, int handId, IEnumerable<int> targets)
        {
            var playOneTimeEffectRecord = History.AddRecord<PlayOneTimeEffectRecord>();
            playOneTimeEffectRecord.CardId = cardId;
            playOneTimeEffectRecord.HandId = handId;
            playOneTimeEffectRecord.TargetIds.AddRange(targets);
        }
    }
}
