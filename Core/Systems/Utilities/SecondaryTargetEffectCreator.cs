using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Systems.Utilities
{
    /// <summary>
    /// The second half of targeting: an effect entity with a SecondaryTargetFilter makes its effects
    /// once per secondary target (for example the lane a card moves to), given in SecondaryTargetId.
    /// </summary>
    public class SecondaryTargetEffectCreator
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public TargetEntityFinder TargetFinder { private get; set; }

        [Inject]
        public TriggeredEffectTargetScoper TargetScoper { private get; set; }

        [Inject]
        public TriggeredEffectTargetChooser TargetChooser { private get; set; }

        [Inject]
        public ChooseTargetEffectCreator ChooseTargetEffectCreator { private get; set; }

        [Inject]
        public EffectEntityConverter EffectEntityConverter { private get; set; }

        [Inject]
        public SecondaryTargetContextSetter SecondaryTargetContextSetter { private get; set; }

        /// <summary>
        /// Null when the entity has no secondary targeting. Otherwise the chosen secondary targets
        /// when there are some, else the valid ones, scoped and narrowed by the filter. The list is
        /// pooled and belongs to the caller.
        /// </summary>
        public virtual PoolableList<int> FindSecondaryTargets(Entity effectEntity, EntityQueryContext context)
        {
            SecondaryTargetFilter filter = effectEntity.GetComponent<SecondaryTargetFilter>();
            if (filter == null)
            {
                return null;
            }

            SecondaryTargets chosenTargets = effectEntity.GetComponent<SecondaryTargets>();
            if (chosenTargets != null)
            {
                PoolableList<int> chosen = Instances.Acquire<PoolableList<int>>();
                chosen.AddRange(chosenTargets.TargetIds);
                return chosen;
            }

            PoolableList<int> targetIds = TargetFinder.FindValidSecondaryTargets(effectEntity, context);
            TargetScoper.FilterTargets(filter, targetIds);
            if (!NeedsToChooseTarget(effectEntity, targetIds))
            {
                TargetChooser.ChooseTargets(filter, targetIds);
            }
            return targetIds;
        }

        /// <summary>
        /// True when the player has to pick among several secondary targets that were not picked yet.
        /// </summary>
        public virtual bool NeedsToChooseTarget(Entity effectEntity, ICollection<int> secondaryTargets)
        {
            SecondaryTargetFilter filter = effectEntity.GetComponent<SecondaryTargetFilter>();
            if (filter == null || secondaryTargets == null || effectEntity.HasComponent<SecondaryTargets>())
            {
                return false;
            }
            return MustChooseAmong(filter, secondaryTargets);
        }

        /// <summary>
        /// True when the player has to pick among the targets of either targeting phase: a choice, or a
        /// selection, among more than one.
        /// </summary>
        public virtual bool MustChooseAmong(TargetEntityFilter filter, ICollection<int> targets)
        {
            return ChooseTargetEffectCreator.ShouldAddChooseTargetEffects(filter, targets)
                || (filter.SelectionType == TargetSelectionType.Selection && targets.Count > 1);
        }

        public virtual PoolableList<Effect> CreateChooseTargetEffects(Entity effectEntity, EntityQueryContext context)
        {
            return ChooseTargetEffectCreator.CreateChooseTargetEffects(effectEntity, TargetingPhase.Secondary, context);
        }

        /// <summary>
        /// Adds the effects for one target: one set without a secondary target when secondaryTargets
        /// is null, else one set per secondary target.
        /// </summary>
        public virtual void AddEffects(Entity effectEntity, int targetId, int additionalTargetSourceId,
            IList<int> secondaryTargets, EntityQueryContext context, List<Effect> effects)
        {
            if (secondaryTargets == null)
            {
                AddEffects(effectEntity, targetId, additionalTargetSourceId, -1, null, context, effects);
                return;
            }

            SecondaryTargetingData targetingData = CreateTargetingData(effectEntity, targetId, secondaryTargets);
            foreach (int secondaryTargetId in secondaryTargets)
            {
                AddEffects(effectEntity, targetId, additionalTargetSourceId, secondaryTargetId, targetingData, context, effects);
            }
        }

        /// <summary>
        /// Chosen secondary targets are used once; the next activation looks for targets again.
        /// </summary>
        public virtual void ClearChosenTargets(Entity effectEntity)
        {
            effectEntity.RemoveComponent<SecondaryTargets>();
        }

        private void AddEffects(Entity effectEntity, int targetId, int additionalTargetSourceId, int secondaryTargetId,
            SecondaryTargetingData? targetingData, EntityQueryContext context, List<Effect> effects)
        {
            PoolableList<Effect> created = EffectEntityConverter.CreateEffects(effectEntity, targetId, context);
            foreach (Effect effect in created)
            {
                effect.AdditionalTargetSourceId = additionalTargetSourceId;
                effect.SecondaryTargetId = secondaryTargetId;
                if (targetingData.HasValue)
                {
                    SecondaryTargetContextSetter.SetSecondaryTargetingContext(targetingData.Value, effect);
                }
                effects.Add(effect);
            }
            Instances.Return(created);
        }

        private static SecondaryTargetingData CreateTargetingData(Entity effectEntity, int targetId, IEnumerable<int> secondaryTargets)
        {
            SecondaryTargets chosenTargets = effectEntity.GetComponent<SecondaryTargets>();
            return new SecondaryTargetingData
            {
                EffectEntity = effectEntity,
                TargetId = targetId,
                SecondaryTargetids = secondaryTargets,
                SecondaryTargetContext = chosenTargets != null ? chosenTargets.OrderInLane : 0
            };
        }
    }
}
