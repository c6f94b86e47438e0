/*
 * Marks the target of damage from a source with the Deadly ability, for DeadlyDamageDeathSystem to
 * turn into MarkedForDeath. ProcessEffect returns early unless the source has the Deadly grantable
 * ability and the target is a non-player entity matched by a pooled IsAliveQuery. On a match it
 * adds the DeadlyDamage marker and tags the effect. KillerRecorder then marks the effect as a
 * potential killer, and a DeadlyDamageRecord stores the source and target ids.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class DeadlyDamageSystem : EffectSystem
    {
        [Inject] public EntityModel Entities { private get; set; }
        [Inject] public InstanceManager InstanceManager { private get; set; }
        [Inject] public History History { private get; set; }
        [Inject] public KillerRecorder KillerRecorder { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<DamageEffect>(ProcessEffect);
        }

        public void ProcessEffect(DamageEffect effect)
        {
            // Neither lookup is null-checked, so both the source and target ids must resolve to
            // entities. The target is only looked up once the source passes.
            var source = Entities.GetEntityById(effect.SourceId);
            if (!IsValidSourceForDeadly(source))
            {
                return;
            }

            var target = Entities.GetEntityById(effect.TargetId);
            if (!IsValidTargetForDeadly(target))
            {
                return;
            }

            // The damage amount is left unchanged. DeadlyDamage is only a marker, which the death
            // system turns into MarkedForDeath. A second deadly hit before that finds it in place.
            target.GetOrAddComponent<DeadlyDamage>();
            effect.Tags.Add(EffectTagType.DeadlyDamage);
            KillerRecorder.MarkPotentialKiller(effect);
            RecordDeadlyDamage(source, target);
        }

        private void RecordDeadlyDamage(Entity source, Entity target)
        {
            var deadlyRecord = History.AddRecord<DeadlyDamageRecord>();
            deadlyRecord.SetValue(RecordKey.SourceId, source.Id);
            deadlyRecord.SetValue(RecordKey.TargetId, target.Id);
        }

        private bool IsValidSourceForDeadly(Entity source)
        {
            return EntityUtils.HasGrantableAbility<Deadly>(source);
        }

        private bool IsValidTargetForDeadly(Entity target)
        {
            // Players are rejected before the alive check, so damage to a player never gets the
            // DeadlyDamage marker.
            var player = target.GetComponent<Player>();
            if (player != null)
            {
                return false;
            }

            // The pooled query is returned before the result is used, so no instance is held
            // between calls.
            var isAliveQuery = InstanceManager.Acquire<IsAliveQuery>(true);
            var matches = isAliveQuery.Matches(target, null);
            InstanceManager.Return(isAliveQuery);
            return matches;
        }
    }
}
