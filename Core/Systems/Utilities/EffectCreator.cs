using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems.Utilities
{
    /// <summary>
    /// Makes the effects of an effect entity activation, and the markers that open and close an
    /// ability. The effects of one activation share one EffectGroupId and are numbered in
    /// creation order (SortingIndex).
    /// </summary>
    public class EffectCreator
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityModel Model { private get; set; }

        [Inject]
        public PrimaryTargetEffectCreator PrimaryTargetEffectCreator { private get; set; }

        /// <summary>
        /// The list comes from the pool and belongs to the caller.
        /// </summary>
        public virtual PoolableList<Effect> CreateEffects(Entity effectEntity, EntityQueryContext context)
        {
            PoolableList<Effect> effects = PrimaryTargetEffectCreator.CreateEffects(effectEntity, context);
            int effectGroupId = Model.NextEffectGroupId();
            for (int i = 0; i < effects.Count; i++)
            {
                effects[i].EffectGroupId = effectGroupId;
                effects[i].SortingIndex = i;
            }
            return effects;
        }

        /// <summary>
        /// A RedirectAbilityStartEffect for a redirecting entity, else a TriggeredAbilityStartEffect.
        /// </summary>
        public virtual Effect CreateAbilityStartEffect(int effectEntityId)
        {
            Entity effectEntity = Model.GetEntityById(effectEntityId);
            TriggeredAbilityStartEffect effect = effectEntity != null && effectEntity.GetAssignableComponent<Redirector>() != null
                ? Instances.Acquire<RedirectAbilityStartEffect>()
                : Instances.Acquire<TriggeredAbilityStartEffect>();
            SetAbilityIds(effect, effectEntity, effectEntityId);
            EffectEntityGrouping grouping = effectEntity != null ? effectEntity.GetComponent<EffectEntityGrouping>() : null;
            effect.AbilityGroupId = grouping != null ? grouping.AbilityGroupId : -1;
            return effect;
        }

        public virtual Effect CreateAbilityEndEffect(int effectEntityId)
        {
            TriggeredAbilityEndEffect effect = Instances.Acquire<TriggeredAbilityEndEffect>();
            SetAbilityIds(effect, Model.GetEntityById(effectEntityId), effectEntityId);
            return effect;
        }

        private void SetAbilityIds(Effect effect, Entity effectEntity, int effectEntityId)
        {
            effect.EffectEntityId = effectEntityId;
            EffectEntity effectEntityComponent = effectEntity != null ? effectEntity.GetComponent<EffectEntity>() : null;
            effect.SourceId = effectEntityComponent != null ? effectEntityComponent.SourceId : -1;
            effect.PlayerId = EntityUtils.GetOwnerId(Model.GetEntityById(effect.SourceId));
        }
    }
}
