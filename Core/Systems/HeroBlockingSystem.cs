/*
 * Decides whether damage aimed at an entity that can superblock is blocked. Each damage group is
 * rolled once: the outcome is stored in the target's SuperBlockHistory under the effect's
 * EffectGroupId, and later effects of that group reuse it, being cancelled with a NullDamageRecord
 * if the roll blocked or recording an unchanged meter if not. A fresh roll skips blocking for
 * Truestrike sources. Where a ForcedSuperblock applies, it fills the meter and moves a chosen card
 * to the top of the superpower pool. Otherwise it charges the meter normally while the pool can
 * still be drawn from. A block cancels the damage, draws a superpower into hand, queues the
 * superblock phase effects and resets the meter.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Records;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Systems
{
    public class HeroBlockingSystem : EffectSystem
    {
        [Inject]
        public EntityModel EntityModel { private get; set; }
        
        [Inject]
        public SuperBlockEffectCollection SuperBlockEffectCollection { private get; set; }
        
        [Inject]
        public InstanceManager InstanceManager { private get; set; }
        
        [Inject]
        public History History { private get; set; }
        
        [Inject]
        public HeroBlockValidator HeroBlockValidator { private get; set; }

        [Inject]
        public HeroBlockMeterModifier HeroBlockMeterModifier { private get; set; }

        [Inject]
        public DrawSuperpowerHelper DrawSuperpowerHelper { private get; set; }

        [Inject]
        public EntityFinder EntityFinder { private get; set; }

        [Inject]
        public TurnCountGetter TurnCountGetter { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<DamageEffect>(ProcessEffect);
        }

        /// <summary>
        /// Matches every entity that carries a ForcedSuperblock; it is built once per system and
        /// reused by each FindForcedBlockEntity call.
        /// </summary>
        private readonly EntityQuery ForcedBlockQuery = new HasComponentQuery(typeof(ForcedSuperblock));

        public void ProcessEffect(DamageEffect effect)
        {
            var targetEntity = this.EntityModel.GetEntityById(effect.TargetId);

            // Targets the validator rejects are left untouched: no record and no stored roll, and
            // the damage goes ahead.
            if (this.HeroBlockValidator.CanBlock(targetEntity))
            {
                SuperBlockHistory superblockHistory = targetEntity.GetComponent<SuperBlockHistory>();
                // The roll is kept per effect group, so a multi-hit attack sharing one
                // EffectGroupId is decided by the first hit that reaches the roll.
                if (superblockHistory.HasRolled(effect.EffectGroupId))
                {
                    this.ProcessPreviouslyRolledDamage(effect, superblockHistory, targetEntity);
                }
                else
                {
                    this.ProcessDamageToSuperblocker(effect, targetEntity);
                }
            }
        }

        private void ProcessPreviouslyRolledDamage(DamageEffect effect, SuperBlockHistory superblockHistory, Entity targetEntity)
        {
            // True means an earlier hit of this group was blocked, so this hit is cancelled as
            // well.
            if (superblockHistory.GetRoll(effect.EffectGroupId))
            {
                this.ProcessPreviouslyBlockedDamage(effect);
            }
            else
            {
                // An earlier hit of this group was not blocked, so the meter is only recorded at
                // its current value.
                this.RecordNoMeterChange(targetEntity);
            }
        }

        private void ProcessPreviouslyBlockedDamage(DamageEffect effect)
        {
            effect.Cancel();
            this.RecordNullDamage(effect);
        }

        private void RecordNullDamage(DamageEffect effect)
        {
            NullDamageRecord record = this.History.AddRecord<NullDamageRecord>();
            record.SourceId = effect.SourceId;
            record.TargetId = effect.TargetId;
            record.EffectEntityId = effect.EffectEntityId;
            record.EffectGroupId = effect.EffectGroupId;
            record.LaneId = effect.LaneId;
        }

        private void ProcessDamageToSuperblocker(DamageEffect effect, Entity targetEntity)
        {
            // The Truestrike check is made on the damage source, not on the target.
            if (EntityUtils.HasGrantableAbility<Truestrike>(EntityModel.GetEntityById(effect.SourceId)))
            {
                // No roll is stored on this path, so each hit from a Truestrike source repeats
                // this check instead of reading the history.
                this.RecordTruestrike(effect, targetEntity);
            }
            else
            {
                this.ProcessBlockableDamage(effect, targetEntity);
            }
        }

        private void RecordTruestrike(DamageEffect effect, Entity targetEntity)
        {
            // The tag is added to the damage effect itself; the meter is only recorded here, never
            // charged.
            effect.Tags.Add(EffectTagType.NoMeterChange);
            this.RecordNoMeterChange(targetEntity);
        }

        /// <summary>
        /// Writes a ChargeBlockMeterRecord with the meter's current value and a charge amount of 0,
        /// leaving the SuperBlocker unchanged.
        /// </summary>
        private void RecordNoMeterChange(Entity targetEntity)
        {
            SuperBlocker superblocker = targetEntity.GetComponent<SuperBlocker>();
            this.RecordChargeBlockMeter(superblocker.MeterValue, targetEntity.Id, 0);
        }

        private void ProcessBlockableDamage(DamageEffect effect, Entity targetEntity)
        {
            Entity superpowerPool = PlayerUtils.GetSuperpowerPoolEntityFromPlayer(targetEntity, this.EntityModel);
            SuperBlocker superblocker = targetEntity.GetComponent<SuperBlocker>();

            // If there is a forced superblock active for this player, fill the meter and put the forced card on top of the pool.
            Entity forcedBlockEntity = this.FindForcedBlockEntity(targetEntity);

            if (forcedBlockEntity != null)
            {
                int meterValue = this.HeroBlockMeterModifier.ChargeMeterToMax(superblocker);
                // The recorded charge is MeterMax + 1 whatever the previous meter value was, e.g.
                // 9 for a maximum of 8, while meterValue is whatever ChargeMeterToMax returned.
                int amountCharged = superblocker.MeterMax + 1;
                this.RecordChargeBlockMeter(meterValue, targetEntity.Id, amountCharged);

                ForcedSuperblock forcedBlock = forcedBlockEntity.GetComponent<ForcedSuperblock>();
                // Yields -1 when the stored id fails Card.ValidId, and that value is passed to
                // MoveToTop as it is.
                int cardToDrawId = this.FindForcedSuperpowerToDraw(forcedBlock);
                // Removing the component uses up the forced block, so FindForcedBlockEntity cannot
                // match it again for a later hit.
                forcedBlockEntity.RemoveComponent<ForcedSuperblock>();

                OrderedCardPool superpowerPoolCardPool = superpowerPool.GetComponent<OrderedCardPool>();
                // The card is moved before TryToBlockDamage runs, and that method's draw comes
                // from this same pool.
                OrderedCardPoolSorter.MoveToTop(cardToDrawId, superpowerPoolCardPool);

                this.TryToBlockDamage(effect, targetEntity, superpowerPool, superblocker);
            }
            else if (this.DrawSuperpowerHelper.CanDrawFromPool(superpowerPool))
            {
                // On the normal path the modifier picks the charge size, and ChargeMeter returns
                // the new meter value. Both go into the record before the block attempt.
                int meterChargeAmount = this.HeroBlockMeterModifier.GetChargeAmount(superblocker);
                int meterValue = this.HeroBlockMeterModifier.ChargeMeter(superblocker, meterChargeAmount);
                this.RecordChargeBlockMeter(meterValue, targetEntity.Id, meterChargeAmount);
                this.TryToBlockDamage(effect, targetEntity, superpowerPool, superblocker);
            }
            else
            {
                // With nothing to draw, the hit cannot be blocked and the meter is neither charged
                // nor recorded. Only a roll of false is stored, so later hits of the group take
                // the unblocked path.
                this.StoreBlockInHistory(targetEntity, effect, false);
            }
        }

        /// <summary>
        /// playerId is the id of the target entity that holds the SuperBlocker.
        /// </summary>
        private void RecordChargeBlockMeter(int meterValue, int playerId, int chargeAmount)
        {
            ChargeBlockMeterRecord record = this.History.AddRecord<ChargeBlockMeterRecord>();
            record.PlayerId = playerId;
            record.BlockMeterValue = meterValue;
            record.ChargeAmount = chargeAmount;
        }

        private void TryToBlockDamage(DamageEffect effect, Entity targetEntity, Entity superpowerPoolEntity,
                                      SuperBlocker superblocker)
        {
            // A block needs both the validator's approval of the SuperBlocker state and room in
            // hand. Failing either one still stores a roll of false below.
            bool shouldBlockDamage = this.HeroBlockValidator.ShouldBlockDamage(superblocker);
            Entity handEntity = PlayerUtils.GetHandEntityFromPlayer(targetEntity, this.EntityModel);
            bool completedBlock = false;

            if (shouldBlockDamage && this.DrawSuperpowerHelper.CanAcceptCardInHand(handEntity))
            {
                int numCardsInPool = this.DrawSuperpowerHelper.GetNumCardsInPool(superpowerPoolEntity);
                // The pool is counted before the draw, so BlocksRemaining leaves out the card
                // about to be taken: a pool of 3 records 2.
                this.CancelDamage(effect, numCardsInPool - 1);
                Entity drawnCard = this.DrawSuperpowerHelper.DrawSuperpower(superpowerPoolEntity, handEntity, true);
                // Queues the superblock phase and marks the drawn card with FreeSunCost and
                // SuperBlockCard. KeepSuperblockCardSystem and PlaySuperblockCardSystem remove
                // these markers later.
                this.BlockForInput(targetEntity, drawnCard);
                // The meter restarts from zero after every completed block, forced ones included.
                superblocker.MeterValue = 0;
                completedBlock = true;
            }

            // Every path through this method stores a roll, so later hits of the same group reuse
            // the result.
            this.StoreBlockInHistory(targetEntity, effect, completedBlock);
        }

        private void CancelDamage(DamageEffect effect, int blocksRemaining)
        {
            effect.Cancel();
            this.RecordDamageWasBlocked(effect, blocksRemaining);
        }

        private void BlockForInput(Entity playerEntity, Entity drawnCardEntity)
        {
            this.AddPlaySuperpowerBlockingEffect(playerEntity, drawnCardEntity);
            drawnCardEntity.AddComponent<FreeSunCost>();
            drawnCardEntity.AddComponent<SuperBlockCard>();
        }

        private void AddPlaySuperpowerBlockingEffect(Entity playerEntity, Entity drawnCardEntity)
        {
            var handEntity = PlayerUtils.GetHandEntityFromPlayer(playerEntity, EntityModel);

            // Two pooled effects are queued in start-then-blocking order. The start effect carries
            // the hand id as well as the player and card, while the blocking effect carries only
            // the player and card.
            var startEffect = InstanceManager.Acquire<SuperblockPhaseStartEffect>(true);
            startEffect.PlayerId = playerEntity.Id;
            startEffect.DrawnCardId = drawnCardEntity.Id;
            startEffect.HandId = handEntity.Id;

            var blockingEffect = InstanceManager.Acquire<SuperblockPhaseBlockingEffect>(true);
            blockingEffect.PlayerId = playerEntity.Id;
            blockingEffect.DrawnCardId = drawnCardEntity.Id;

            SuperBlockEffectCollection.Add(startEffect);
            SuperBlockEffectCollection.Add(blockingEffect);
        }

        private void RecordDamageWasBlocked(DamageEffect effect, int blocksRemaining)
        {
            BlockRecord record = this.History.AddRecord<BlockRecord>();
            record.SourceId = effect.SourceId;
            record.TargetId = effect.TargetId;
            record.EffectEntityId = effect.EffectEntityId;
            record.DamageAmount = effect.DamageAmount;
            record.BlocksRemaining = blocksRemaining;
            record.EffectGroupId = effect.EffectGroupId;
            record.LaneId = effect.LaneId;
            record.WillKillHero = effect.WillKillHero;
        }

        /// <summary>
        /// Returns the first match in finder order: a forced block for the current turn count whose
        /// FactionType names a component the target carries. Any later matches are ignored.
        /// </summary>
        private Entity FindForcedBlockEntity(Entity target)
        {
            var forcedBlockEntities = EntityFinder.FindEntities(ForcedBlockQuery);

            foreach (Entity forcedBlockEntity in forcedBlockEntities)
            {
                ForcedSuperblock forcedBlock = forcedBlockEntity.GetComponent<ForcedSuperblock>();
                Component forcedBlockFaction = target.GetComponent(forcedBlock.FactionType);

                if (TurnCountGetter.GetTurnCount() == forcedBlock.TurnNumber && forcedBlockFaction != null)
                {
                    return forcedBlockEntity;
                }
            }

            // Null sends ProcessBlockableDamage down the normal charge path.
            return null;
        }

        private int FindForcedSuperpowerToDraw(ForcedSuperblock forcedBlock)
        {
            int cardToDraw = -1;

            if (Card.ValidId(forcedBlock.CardToDrawId))
            {
                cardToDraw = forcedBlock.CardToDrawId;
            }

            return cardToDraw;
        }

        /// <summary>
        /// Stores the outcome under the effect's EffectGroupId, which ProcessEffect checks through
        /// HasRolled before any new roll.
        /// </summary>
        private void StoreBlockInHistory(Entity targetEntity, DamageEffect effect, bool isBlocked)
        {
            SuperBlockHistory history = targetEntity.GetComponent<SuperBlockHistory>();
            history.RecordRoll(effect.EffectGroupId, isBlocked);
        }
    }
}
