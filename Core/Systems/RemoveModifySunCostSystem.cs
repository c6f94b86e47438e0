/*
 * Undoes sun cost changes by group. It builds a matcher for the effect's GroupId and has
 * SunCostBuffRemover strip the matching modifiers from the target and record the removal. The
 * group id is the one ModifySunCostSystem stamps onto each IntModifier it adds.
 */
using BravoNor.Engine;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Systems
{
    public class RemoveModifySunCostSystem : EffectSystem
    {
        [Inject]
        public EntityModel Model { private get; set; }
        [Inject]
        public SunCostBuffRemover BuffRemover { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<RemoveModifySunCostEffect>(this.ProcessEffect);
        }

        public void ProcessEffect(RemoveModifySunCostEffect effect)
        {
            Entity target = Model.GetEntityById(effect.TargetId);
            // Matches by group id, so every modifier from the same group is targeted together.
            GroupedIntModifierMatcher predicate = new GroupedIntModifierMatcher(effect.GroupId);
            BuffRemover.RemoveBuffsAndRecordInHistory(target, predicate);
        }
    }
}
