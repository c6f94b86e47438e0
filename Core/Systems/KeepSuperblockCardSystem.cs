using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    /// <summary>
    /// <para>This system handles a player keeping the card that was drawn by a superblock.</para>
    /// 
    /// <para>It removes the free sun cost and superblock markers from the drawn card and records which hand it was kept in.</para>
    /// </summary>
    public class KeepSuperblockCardSystem : EffectSystem
    {
        [Inject]
        public History History { private get; set; }

        [Inject]
        public EntityModel EntityModel { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<KeepSuperblockCardEffect>(ProcessEffect);
        }

        /// <summary>
        /// Undoes the markers added by BlockForInput, so a kept card no longer costs nothing.
        /// </summary>
        public void ProcessEffect(KeepSuperblockCardEffect effect)
        {
            Entity cardEntity = this.EntityModel.GetEntityById(effect.DrawnCardId);
            this.RemoveFreeSunCostComponent(cardEntity);
            this.AddRecord(cardEntity);
        }

        private void RemoveFreeSunCostComponent(Entity cardEntity)
        {
            cardEntity.RemoveComponent<FreeSunCost>();
            cardEntity.RemoveComponent<SuperBlockCard>();
        }

        private void AddRecord(Entity cardEntity)
        {
            KeepSuperblockRecord record = this.History.AddRecord<KeepSuperblockRecord>();
            record.CardId = cardEntity.Id;
            // Reads the hand from HandElement, so the card must still be in a hand when this runs.
            record.HandId = cardEntity.GetComponent<HandElement>().HandEntityId;
        }
    }
}
