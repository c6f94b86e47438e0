using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems.Utilities
{
    /// <summary>
    /// Finds the entities an effect entity may target: those matching its filter's query that are
    /// not hidden. Every list returned comes from the pool and belongs to the caller.
    /// </summary>
    public class TargetEntityFinder
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityModel Model { private get; set; }

        [Inject]
        public EntityFinder Finder { private get; set; }

        [Inject]
        public EffectCollection Effects { private get; set; }

        [Inject]
        public TargetableFighterChecker TargetableFighterChecker { private get; set; }

        [Inject]
        public TriggeredEffectTargetScoper TargetScoper { private get; set; }

        public virtual PoolableList<int> FindValidPrimaryTargets(Entity effectEntity, EntityQueryContext context)
        {
            return FindValidTargets(effectEntity.GetComponent<PrimaryTargetFilter>(), context);
        }

        public virtual PoolableList<int> FindValidSecondaryTargets(Entity effectEntity, EntityQueryContext context)
        {
            return FindValidTargets(effectEntity.GetComponent<SecondaryTargetFilter>(), context);
        }

        /// <summary>
        /// The targets a continuous effect currently applies to: its valid primary targets, kept to
        /// the best-scoped ones.
        /// </summary>
        public virtual PoolableList<int> FindTargets(Entity effectEntity, EntityQueryContext context)
        {
            PoolableList<int> targetIds = FindValidPrimaryTargets(effectEntity, context);
            TargetScoper.FilterTargets(effectEntity.GetComponent<PrimaryTargetFilter>(), targetIds);
            return targetIds;
        }

        /// <summary>
        /// The targets the player may pick for a pending choice, judged as when the choice was
        /// made: against the triggering effect, with the effect entity's card as self.
        /// </summary>
        public virtual PoolableList<int> FindValidTargetsFromEffect(ChooseTargetBlockingEffect effect)
        {
            Entity effectEntity = Model.GetEntityById(effect.EffectEntityId);
            if (effectEntity == null)
            {
                return Instances.Acquire<PoolableList<int>>();
            }

            EntityQueryContext context = Instances.Acquire<EntityQueryContext>(true);
            context.EffectContext.CopyFrom(effect.Context);
            context.SetSelfIdFromEffectEntity(effectEntity);

            TargetEntityFilter filter;
            PoolableList<int> targetIds;
            if (effect.Phase == TargetingPhase.Primary)
            {
                filter = effectEntity.GetComponent<PrimaryTargetFilter>();
                targetIds = FindValidPrimaryTargets(effectEntity, context);
            }
            else
            {
                filter = effectEntity.GetComponent<SecondaryTargetFilter>();
                targetIds = FindValidSecondaryTargets(effectEntity, context);
            }
            TargetScoper.FilterTargets(filter, targetIds);

            Instances.Return(context);
            return targetIds;
        }

        /// <summary>
        /// Empty when the front effect is not a target choice.
        /// </summary>
        public virtual PoolableList<int> FindValidTargetsFromCurrentEffect()
        {
            ChooseTargetBlockingEffect effect = Effects.Peek() as ChooseTargetBlockingEffect;
            if (effect == null)
            {
                return Instances.Acquire<PoolableList<int>>();
            }
            return FindValidTargetsFromEffect(effect);
        }

        private PoolableList<int> FindValidTargets(TargetEntityFilter filter, EntityQueryContext context)
        {
            PoolableList<int> targetIds = Instances.Acquire<PoolableList<int>>();
            if (filter == null || filter.Query == null)
            {
                return targetIds;
            }

            PoolableList<Entity> entities = Finder.FindEntities(filter.Query, context);
            foreach (Entity entity in entities)
            {
                if (TargetableFighterChecker.IsTargetable(entity))
                {
                    targetIds.Add(entity.Id);
                }
            }
            Instances.Return(entities);
            return targetIds;
        }
    }
}
