/*
 * Turns the target card face down. It throws if the target id is not found and does nothing if the
 * card is already FaceDown. Otherwise it strips the card's permanent components via CardResetter,
 * adds FaceDown, and records the change with a copy of the card's state.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class TurnIntoGravestoneSystem : EffectSystem
    {
        [Inject]
        public EntityModel Model { private get; set; }

        [Inject]
        public History History { private get; set; }
        [Inject]
        public CardResetter CardResetter { private get; set; }
        [Inject]
        public RecordDataCopier RecordDataCopier { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<TurnIntoGravestoneEffect>(this.ProcessEffect);
        }

        public void ProcessEffect(TurnIntoGravestoneEffect effect)
        {
            Entity target = Model.GetEntityById(effect.TargetId);

            if (target == null)
            {
                // A missing target is treated as an error here rather than skipped.
                throw new EntityNotFoundException("Id: " + effect.TargetId);
            }

            // The FaceDown check makes repeated effects on the same card produce no second reset
            // or record.
            if (!target.HasComponent<FaceDown>())
            {
                TurnCardIntoGravestone(target, effect);
            }
        }

        private void TurnCardIntoGravestone(Entity card, Effect effect)
        {
            CardResetter.RemovePermanentComponents(card);
            card.AddComponent<FaceDown>();
            TurnIntoGravestoneRecord record = History.AddRecord<TurnIntoGravestoneRecord>();
            record.SetDefaultIdsFromEffect(effect);
            // The state is copied after the reset and FaceDown are applied, so the record holds
            // the card's gravestone state.
            RecordDataCopier.CopyEntityStateToRecord(card, record.CardState);
        }
    }
}
