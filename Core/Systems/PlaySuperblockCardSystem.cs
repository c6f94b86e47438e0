/*
 * When a superblock card is played, strips its SuperBlockCard marker and records the card and the
 * hand it sits in. Unlike KeepSuperblockCardSystem, it leaves FreeSunCost on the card.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class PlaySuperblockCardSystem : EffectSystem
    {
        [Inject]
        public EntityModel EntityModel { private get; set; }

        [Inject]
        public History History { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<PlaySuperblockCardEffect>(ProcessEffect);
        }

        public void ProcessEffect(PlaySuperblockCardEffect effect)
        {
            Entity entity = this.EntityModel.GetEntityById(effect.TargetId);
            entity.RemoveComponent<SuperBlockCard>();

            PlaySuperblockRecord record = this.History.AddRecord<PlaySuperblockRecord>();
            record.CardId = effect.TargetId;
            // The hand id is read from the card's HandElement, so the card needs that component
            // when this runs.
            record.HandId = entity.GetComponent<HandElement>().HandEntityId;
        }
    }
}
