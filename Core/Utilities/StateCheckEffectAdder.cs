/*
 * Queues the standard state checks into the shared EffectCollection as three groups, in this
 * order: the death check; the frenzy check together with the lane combat history reset; and the
 * superblock check. Both methods acquire the same four effects and differ only in whether they
 * place the groups with AddGroup or with AddAfterCurrentGroup.
 */
using BravoNor.Engine;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Utilities
{
    public class StateCheckEffectAdder
    {
        [Inject]
        public InstanceManager Instances { protected get; set; }
        [Inject]
        public EffectCollection Effects { protected get; set; }

        public virtual void AddStateCheckEffects()
        {
            // Each call acquires its four effects from the InstanceManager instead of keeping them
            // in fields.
            CheckDeathEffect checkDeath = Instances.Acquire<CheckDeathEffect>();
            CheckFrenzyEffect checkFrenzy = Instances.Acquire<CheckFrenzyEffect>();
            ResetLaneCombatHistoryEffect clearLaneCombat = Instances.Acquire<ResetLaneCombatHistoryEffect>();
            CheckSuperBlockEffect checkSuperblock = Instances.Acquire<CheckSuperBlockEffect>();

            Effects.AddGroup(checkDeath);
            // The frenzy check and the combat history reset share one group, while the death and
            // superblock checks each get a group of their own.
            Effects.AddGroup(checkFrenzy, clearLaneCombat);
            Effects.AddGroup(checkSuperblock);
        }

        public virtual void AddStateCheckEffectsAfterCurrentGroup()
        {
            CheckDeathEffect checkDeath = Instances.Acquire<CheckDeathEffect>();
            CheckFrenzyEffect checkFrenzy = Instances.Acquire<CheckFrenzyEffect>();
            ResetLaneCombatHistoryEffect clearLaneCombat = Instances.Acquire<ResetLaneCombatHistoryEffect>();
            CheckSuperBlockEffect checkSuperblock = Instances.Acquire<CheckSuperBlockEffect>();

            Effects.AddAfterCurrentGroup(checkDeath);
            Effects.AddAfterCurrentGroup(checkFrenzy, clearLaneCombat);
            Effects.AddAfterCurrentGroup(checkSuperblock);
        }
    }
}
