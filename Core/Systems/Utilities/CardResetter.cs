/*
 * Returns a card to a clean state by undoing its stat modifications, effects, abilities, markers
 * and targeting, and then dropping transient combat and death components. Reset also writes a
 * CardResetRecord to History, while ResetWithoutRecord does the same clearing with nothing
 * recorded. Each resetter handles one aspect of the card, and RemovePermanentComponents calls them
 * in a fixed sequence.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Records;
using BravoNor.Engine.Queries;
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Systems.Utilities {
    public class CardResetter {
        [Inject]
        public AttackResetter AttackResetter { private get; set; }
        [Inject]
        public HealthResetter HealthResetter { private get; set; }
        [Inject]
        public SunCostResetter SunCostResetter { private get; set; }
        [Inject]
        public ContinuousEffectRemover ContinuousEffectRemover { private get; set; }
        [Inject]
        public GrantableAbilityResetter GrantableAbilityResetter { private get; set; }
        [Inject]
        public MarkerComponentResetter MarkerComponentResetter { private get; set; }
        [Inject]
        public ActiveTargetRemover ActiveTargetRemover { private get; set; }
        [Inject]
        public History History { private get; set; }
        [Inject]
        public RecordDataCopier DataCopier { private get; set; }
        /// <summary>
        /// Recording comes last, so the snapshot captures the card as it is after both clearing
        /// passes.
        /// </summary>
        public virtual void Reset(Entity card) {
            RemovePermanentComponents(card);
            RemoveTemporaryComponents(card);
            RecordResetInHistory(card);
        }

        private void RecordResetInHistory(Entity card) {
            // The record is created through History and filled in place; its CardState is
            // populated by RecordDataCopier from the freshly reset card.
            var record = History.AddRecord<CardResetRecord>();
            record.CardId = card.Id;
            DataCopier.CopyEntityStateToRecord(card, record.CardState);            
        }

        /// <summary>
        /// Use this where the reset must not appear in History; it performs the same two clearing
        /// passes as Reset.
        /// </summary>
        public virtual void ResetWithoutRecord(Entity card) {
            RemovePermanentComponents(card);
            RemoveTemporaryComponents(card);
        }
        /// <summary>
        /// The card is first dropped from active targets by id, then its attack, health and sun
        /// cost modifiers, continuous effects, grantable abilities and marker components are reset
        /// by their dedicated helpers.
        /// </summary>
        public virtual void RemovePermanentComponents(Entity card) {
            ActiveTargetRemover.RemoveFromActiveTargets(card.Id);
            AttackResetter.Reset(card);
            HealthResetter.Reset(card);
            SunCostResetter.Reset(card);
            ContinuousEffectRemover.RemoveContinuousEffects(card);
            GrantableAbilityResetter.Reset(card);
            MarkerComponentResetter.Reset(card);
        }

        /// <summary>
        /// These components describe one combat or death resolution, so they are removed outright
        /// rather than reset.
        /// </summary>
        private static void RemoveTemporaryComponents(Entity card) {
            card.RemoveComponent<LaneCombatHistory>();
            card.RemoveComponent<LethalDamageList>();
            card.RemoveComponent<MarkedForDeath>();
            card.RemoveComponent<Dead>();
        }
    }
}
