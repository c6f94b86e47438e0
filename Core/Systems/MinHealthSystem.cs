/*
 * Caps damage so that a target with the MinHealth ability stays at 1 health. This applies only
 * while some in-lane fighter with a MinHealthSource lists the target. ProcessEffect skips targets
 * without Health or MinHealth, and damage that leaves at least 1 health. Otherwise it collects
 * blockers. If any exist, it lowers the damage to current health minus 1 and records a
 * MinHealthBlockRecord with the blocker ids and effect group id.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Records;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;


using System;
using System.Collections.Generic;

namespace BravoNor.Core.Systems
{
    public class MinHealthSystem : EffectSystem
    {
        [Inject] public EntityModel EntityModel { private get; set; }
        [Inject] public History History { private get; set; }
        [Inject] public HealthCalculator HealthCalculator { private get; set; }
        [Inject] public EntityFinder EntityFinder { private get; set; }

        private readonly EntityQuery BlockerQuery = CreateBlockerQuery();

        private static EntityQuery CreateBlockerQuery()
        {
            var blockerQuery = new CompositeAllQuery();
            blockerQuery.AddQuery(new HasComponentQuery(typeof(MinHealthSource)));
            blockerQuery.AddQuery(new FighterQuery());
            blockerQuery.AddQuery(new InLaneQuery());
            return blockerQuery;
        }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<DamageEffect>(ProcessEffect);
        }

        public void ProcessEffect(DamageEffect effect)
        {
            // The entity found here is used without a null check, so the effect's target id must
            // resolve to an entity.
            var targetEntity = EntityModel.GetEntityById(effect.TargetId);
            var targetHealthComp = targetEntity.GetComponent<Health>();
            if (targetHealthComp == null)
            {
                // If the target can't take damage, we don't care.
                return;
            }

            if (!EntityUtils.HasGrantableAbility<MinHealth>(targetEntity))
            {
                // The target doesn't have min health, so there's nothing to do.
                return;
            }

            // Negative damage counts as 0 for the check only; the effect keeps its own amount
            // unless it is capped below.
            var damageAmount = ClampDamage(effect.DamageAmount);
            var targetHealth = HealthCalculator.CalculateHealth(targetHealthComp);
            // Example: with health 5, damage 4 leaves 1 and passes, while damage 5 leaves 0 and
            // goes on to the blocker check.
            if (targetHealth - damageAmount >= 1)
            {
                // The target has more health than the minimum, so the damage can proceed as normal.
                return;
            }

            var blockerIds = GetBlockerIds(effect);
            // Both the ability and a listing blocker are needed; MinHealth alone does not cap the
            // damage.
            if (blockerIds.Count == 0)
            {
                // The target would drop below the minimum health, but there are no blockers.
                return;
            }

            // With health 5 the new damage is 4; a target at 1 health gets damage 0.
            damageAmount = targetHealth - 1; // Clamp the damage.
            effect.DamageAmount = damageAmount;
            RecordBlocked(effect, blockerIds);
        }

        private int ClampDamage(int damageAmount)
        {
            return Math.Max(damageAmount, 0);
        }

        private void RecordBlocked(DamageEffect effect, IEnumerable<int> blockerIds)
        {
            var record = History.AddRecord<MinHealthBlockRecord>();
            record.SetDefaultIdsFromEffect(effect);
            record.EffectGroupId = effect.EffectGroupId;
            record.BlockerIds.AddRange(blockerIds);
        }

        private List<int> GetBlockerIds(DamageEffect effect)
        {
            // A fresh list is returned, not a pooled one, so it is not handed back to any pool.
            var blockerIds = new List<int>();
            var blockers = EntityFinder.FindEntities(BlockerQuery);
            foreach (var blocker in blockers)
            {
                var sourceComponent = blocker.GetComponent<MinHealthSource>();
                // A blocker counts only if the target id is in its MinHealthSource.TargetIds;
                // other in-lane blockers are ignored.
                if (sourceComponent.TargetIds.Contains(effect.TargetId))
                {
                    blockerIds.Add(blocker.Id);
                }
            }

            return blockerIds;
        }
    }
}
