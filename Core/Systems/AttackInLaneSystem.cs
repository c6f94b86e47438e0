/*
 * Turns an attack-in-lane or extra-attack-in-lane effect into concrete attack effects.
 * ProcessEffect cancels the effect when its target id resolves to no entity. Otherwise CombatUtils
 * builds the list, either fighter-style from the target alone or from source, target and damage
 * amount. Each built effect gets the original's effect entity id and context, with target
 * validation turned off. A non-empty list is added to the current effect group, an empty one
 * cancels the original, and in both cases the pooled list goes back to InstanceManager.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;




namespace BravoNor.Core.Systems
{
    public class AttackInLaneSystem : EffectSystem
    {
        [Inject] public CombatEffectCreator CombatUtils { private get; set; }
        [Inject] public InstanceManager InstanceManager { private get; set; }
        [Inject] public EffectCollection EffectQueue { private get; set; }
        [Inject] public EntityModel Model { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<AttackInLaneEffect>(ProcessEffect);
            router.RegisterForEffect<ExtraAttackInLaneEffect>(ProcessEffect);
        }

        private void ProcessEffect(AttackInLaneEffect effect)
        {
            var target = Model.GetEntityById(effect.TargetId);
            if (target == null)
            {
                effect.Cancel();
                return;
            }

            CreateAndAddAttackEffects(effect);
        }

        private void CreateAndAddAttackEffects(AttackInLaneEffect effect)
        {
            var damageEffects = CreateEffects(effect);
            if (damageEffects.Count > 0)
            {
                EffectQueue.AddToCurrentGroup(damageEffects);
            }
            else
            {
                effect.Cancel();
            }

            // The list is handed back on both branches, after its effects have been queued or the
            // original cancelled, so it must not be used after this line.
            InstanceManager.Return(damageEffects);
        }

        private PoolableList<Effect> CreateEffects(
            AttackInLaneEffect effect)
        {
            var damageEffects = CreateDamageEffectList(effect);
            for (var i = 0; i < damageEffects.Count; i++)
            {
                SetEffectData(damageEffects[i], effect);
            }
            return damageEffects;
        }

        private static void SetEffectData(
            Effect attackEffect,
            Effect originalEffect)
        {
            // Target validation is switched off on every built effect; the target was already
            // looked up in ProcessEffect before these effects were created.
            attackEffect.RequiresTargetValidation = false;
            attackEffect.EffectEntityId = originalEffect.EffectEntityId;
            attackEffect.Context.CopyFrom(originalEffect.Context);
        }

        private PoolableList<Effect> CreateDamageEffectList(AttackInLaneEffect effect)
        {
            // AttackAsFighter selects the fighter path, which passes only the target id; SourceId
            // and DamageAmount are read only on the other path.
            if (effect.AttackAsFighter)
            {
                var targetId = effect.TargetId;
                return CombatUtils.CreateEffectsForFighter(targetId);
            }
            else
            {
                var sourceId = effect.SourceId;
                var targetId = effect.TargetId;
                var damageAmount = effect.DamageAmount;
                return CombatUtils.CreateEffectsForAttackingInLane(
                    sourceId,
                    targetId,
                    damageAmount);
            }
        }
    }
}
