/*
 * Queries about effect entities: ability group id, source card, whether an effect is continuous,
 * and whether it triggers on play and needs a target choice. It can also list the valid primary
 * targets for an effect. The targets are found with a pooled EntityQueryContext scoped to the
 * effect's source card, then narrowed by TargetScoper using the primary filter.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public class EffectEntityUtils
    {
        [Inject]
        public EntityModel EntityModel { private get; set; }

        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public TargetEntityFinder Finder { private get; set; }

        [Inject]
        public TriggeredEffectTargetScoper TargetScoper { private get; set; }

        /// <summary>
        /// The entity must exist. A missing EffectEntityGrouping yields -1 rather than an error.
        /// </summary>
        public virtual int GetAbilityGroupId(int effectEntityId)
        {
            var grouping = EntityModel.GetEntityById(effectEntityId).GetComponent<EffectEntityGrouping>();

            if (grouping == null)
            {
                return -1;
            }

            return grouping.AbilityGroupId;
        }

        public virtual int GetSourceCardId(int effectEntityId)
        {
            var effectEntity = EntityModel.GetEntityById(effectEntityId);
            return GetSourceCardId(effectEntity);
        }

        /// <summary>
        /// Returns -1 for a null entity or one without an EffectEntity component. Otherwise it
        /// returns the source card id stored on the effect.
        /// </summary>
        public virtual int GetSourceCardId(Entity effectEntity)
        {
            if (effectEntity == null)
            {
                return -1;
            }

            var effectComponent = effectEntity.GetComponent<EffectEntity>();
            if (effectComponent == null)
            {
                return -1;
            }

            return effectComponent.SourceId;
        }

        public virtual bool IsContinuousEffect(int effectEntityId)
        {
            var effectEntity = EntityModel.GetEntityById(effectEntityId);
            return effectEntity.HasComponent<Continuous>();
        }

        /// <summary>
        /// Both conditions must hold: the effect has a PlayTrigger, and one of its filters requires
        /// a player selection.
        /// </summary>
        public virtual bool IsOnPlayTargetedEffect(int effectEntityId)
        {
            var effectEntity = EntityModel.GetEntityById(effectEntityId);
            return effectEntity.HasComponent<PlayTrigger>() && HasTargeting(effectEntity);
        }

        /// <summary>
        /// The secondary filter is only consulted when a primary filter exists and is not
        /// Selection. For example, no primary filter returns false even if the secondary is
        /// Selection. A non-Selection primary with a Selection secondary returns true.
        /// </summary>
        bool HasTargeting(Entity effectEntity)
        {
            var primaryTargetFilter = effectEntity.GetComponent<PrimaryTargetFilter>();
            if (primaryTargetFilter == null)
            {
                return false;
            }

            if (primaryTargetFilter.SelectionType == TargetSelectionType.Selection)
            {
                return true;
            }

            var secondaryTargetFilter = effectEntity.GetComponent<SecondaryTargetFilter>();
            if (secondaryTargetFilter == null)
            {
                return false;
            }

            return secondaryTargetFilter.SelectionType == TargetSelectionType.Selection;
        }

        /// <summary>
        /// Scans the card's effect ids in stored order and returns the first that triggers on play
        /// and needs a target. It returns null when the card has no EffectEntities or none match.
        /// </summary>
        public virtual Entity GetFirstOnPlayTriggeredAndTargetedEffectEntity(int cardId)
        {
            var effects = EntityModel.GetEntityById(cardId).GetComponent<EffectEntities>();
            if (effects == null)
            {
                return null;
            }

            foreach (var effectEntityId in effects.EntityIds)
            {
                if (IsOnPlayTargetedEffect(effectEntityId))
                {
                    return EntityModel.GetEntityById(effectEntityId);
                }
            }

            return null;
        }

        public virtual PoolableList<int> GetValidTargetsForEffectEntity(int effectEntityId)
        {
            var effectEntity = EntityModel.GetEntityById(effectEntityId);

            // The query context is borrowed from the pool and handed back before returning. Finder
            // and TargetScoper must be done with it by then.
            EntityQueryContext query = Instances.Acquire<EntityQueryContext>(true);
            // Scoping the query to the effect's source card makes source-relative target rules
            // resolve against that card.
            query.SourceId = effectEntity.GetComponent<EffectEntity>().SourceId;
            var potentialPrimaryTargets = Finder.FindValidPrimaryTargets(effectEntity, query);

            var primaryTargetFilter = effectEntity.GetComponent<PrimaryTargetFilter>();
            // Narrows potentialPrimaryTargets in place. The filtered list is handed to the caller
            // and is not released here.
            TargetScoper.FilterTargets(primaryTargetFilter, potentialPrimaryTargets);

            Instances.Return(query);
            return potentialPrimaryTargets;
        }
    }
}
