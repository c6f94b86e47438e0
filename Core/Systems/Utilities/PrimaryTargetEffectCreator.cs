using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Systems.Utilities
{
    /// <summary>
    /// Makes an effect entity's effects for its primary targets. The targets are the ones chosen
    /// for it (PrimaryTargets) or else the valid ones, scoped and narrowed by its filter; each
    /// also brings its additional targets. When the player still has to pick a target, the
    /// choose-target effects come back instead and the chosen targets wait for the next call.
    /// </summary>
    public class PrimaryTargetEffectCreator
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public TargetEntityFinder TargetFinder { private get; set; }

        [Inject]
        public TriggeredEffectTargetChooser TargetChooser { private get; set; }

        [Inject]
        public TriggeredEffectAdditionalTargetFinder AdditionalTargetFinder { private get; set; }

        [Inject]
        public ChooseTargetEffectCreator ChooseTargetEffectCreator { private get; set; }

        [Inject]
        public SecondaryTargetEffectCreator SecondaryTargetEffectCreator { private get; set; }

        /// <summary>
        /// An entity without a PrimaryTargetFilter makes its effects once, with no target. The list
        /// comes from the pool and belongs to the caller.
        /// </summary>
        public virtual PoolableList<Effect> CreateEffects(Entity effectEntity, EntityQueryContext context)
        {
            PrimaryTargetFilter filter = effectEntity.GetComponent<PrimaryTargetFilter>();
            PoolableList<int> targetIds = Instances.Acquire<PoolableList<int>>();
            if (filter != null && !FindTargets(effectEntity, filter, context, targetIds))
            {
                Instances.Return(targetIds);
                return ChooseTargetEffectCreator.CreateChooseTargetEffects(effectEntity, TargetingPhase.Primary, context);
            }
            if (filter == null)
            {
                targetIds.Add(-1);
            }

            PoolableList<int> secondaryTargetIds = SecondaryTargetEffectCreator.FindSecondaryTargets(effectEntity, context);
            PoolableList<Effect> effects;
            if (targetIds.Count > 0 && SecondaryTargetEffectCreator.NeedsToChooseTarget(effectEntity, secondaryTargetIds))
            {
                effects = SecondaryTargetEffectCreator.CreateChooseTargetEffects(effectEntity, context);
            }
            else
            {
                effects = Instances.Acquire<PoolableList<Effect>>();
                foreach (int targetId in targetIds)
                {
                    AddEffectsForTarget(effectEntity, filter, targetId, secondaryTargetIds, context, effects);
                }
                effectEntity.RemoveComponent<PrimaryTargets>();
                SecondaryTargetEffectCreator.ClearChosenTargets(effectEntity);
            }

            Instances.Return(targetIds);
            if (secondaryTargetIds != null)
            {
                Instances.Return(secondaryTargetIds);
            }
            return effects;
        }

        /// <summary>
        /// Fills targetIds; false when the player has to choose among them first.
        /// </summary>
        private bool FindTargets(Entity effectEntity, PrimaryTargetFilter filter, EntityQueryContext context, PoolableList<int> targetIds)
        {
            PrimaryTargets chosenTargets = effectEntity.GetComponent<PrimaryTargets>();
            if (chosenTargets != null)
            {
                targetIds.AddRange(chosenTargets.TargetIds);
                return true;
            }

            PoolableList<int> validTargetIds = TargetFinder.FindTargets(effectEntity, context);
            targetIds.AddRange(validTargetIds);
            Instances.Return(validTargetIds);

            if (SecondaryTargetEffectCreator.MustChooseAmong(filter, targetIds))
            {
                return false;
            }
            TargetChooser.ChooseTargets(filter, targetIds);
            return true;
        }

        private void AddEffectsForTarget(Entity effectEntity, PrimaryTargetFilter filter, int targetId,
            PoolableList<int> secondaryTargetIds, EntityQueryContext context, PoolableList<Effect> effects)
        {
            SecondaryTargetEffectCreator.AddEffects(effectEntity, targetId, -1, secondaryTargetIds, context, effects);
            if (filter == null || filter.AdditionalTargetType == AdditionalTargetType.None || filter.AdditionalTargetQuery == null)
            {
                return;
            }

            PoolableList<int> additionalTargetIds = AdditionalTargetFinder.GetAdditionalTargets(filter, targetId);
            foreach (int additionalTargetId in additionalTargetIds)
            {
                if (additionalTargetId != targetId)
                {
                    SecondaryTargetEffectCreator.AddEffects(effectEntity, additionalTargetId, targetId, secondaryTargetIds, context, effects);
                }
            }
            Instances.Return(additionalTargetIds);
        }
    }
}
