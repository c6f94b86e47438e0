/*
 * Decides whether an effect's owning effect entity still permits the effect. An effect with no
 * entity (-1) passes and a vanished entity fails. Types on ValidatedEffectBlackList pass without
 * further checks. All others must pass TriggerValidator and then EffectTargetValidator, using a
 * pooled query context built around the entity's source card.
 */
namespace BravoNor.Core.Systems
{
    using BravoNor.Core.Systems.Utilities;
    using BravoNor.Core.Utilities;
    using BravoNor.Engine;

    public class EffectEntityValidator
    {
        [Inject]
        public EntityModel Model
        {
            private get;
            set;
        }

        [Inject]
        public InstanceManager Instances
        {
            private get;
            set;
        }

        [Inject]
        public TriggerValidator TriggerValidator
        {
            private get;
            set;
        }

        [Inject]
        public EffectTargetValidator TargetValidator
        {
            private get;
            set;
        }

        [Inject]
        public EffectEntityUtils EffectEntityUtils
        {
            private get;
            set;
        }

        /// <summary>
        /// Order matters: existence is checked before the blacklist, so even blacklisted effects
        /// fail when their entity is gone.
        /// </summary>
        public bool HasValidEffectEntity(Effect effect)
        {
            if (effect.EffectEntityId == -1)
            {
                return true;
            }

            Entity effectEntity = this.Model.GetEntityById(effect.EffectEntityId);

            if (effectEntity == null)
            {
                return false;
            }

            if (!ValidatedEffectBlackList.RequiresValidation(effect))
            {
                return true;
            }

            // The context is acquired from the pool and returned right after validation, whatever
            // the result.
            EntityQueryContext context = this.CreateQueryContext(effect, effectEntity);
            bool isValid = this.IsValid(effectEntity, context, effect);
            this.Instances.Return(context);
            return isValid;
        }

        private bool IsValid(Entity effectEntity, EntityQueryContext context, Effect effect)
        {
            // The trigger condition is checked first; when it fails, the target check is not run.
            if (!this.ShouldTrigger(context, effectEntity))
            {
                return false;
            }

            return this.TargetValidator.HasValidTarget(effect, effectEntity, context);
        }

        private bool ShouldTrigger(EntityQueryContext context, Entity effectEntity)
        {
            return this.TriggerValidator.ShouldTriggerEffect(effectEntity, context);
        }

        private EntityQueryContext CreateQueryContext(Effect effect, Entity effectEntity)
        {
            EntityQueryContext context = this.Instances.Acquire<EntityQueryContext>();
            // Copies the effect's context so validation does not alter it, then points SelfId at
            // the source card of the effect entity.
            context.EffectContext.CopyFrom(effect.Context);
            context.SelfId = this.EffectEntityUtils.GetSourceCardId(effectEntity);
            return context;
        }
    }
}
